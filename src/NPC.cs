/*
 * Runs a talkable character that pulses its sprite's scale, keeps a hitbox around its position,
 * and shows a speech prompt while the player overlaps and faces it outside dialog and minigames.
 * Pressing E or Space sets GameState.talkingTo to this NPC and reads its address text. Tsundere
 * faces the player until spoken to, then turns away and answers with other text until the player
 * leaves.
 */
using System.Globalization;
using UnityEngine;

public class NPC : Character
{
	public GameSprite msgbox;
	public GameSprite chara;
	
	public string address = "";
	
	public bool canTalk = true;
	
	float pperiod;
	float poffset;
	
	bool TsunSpoken;
	
	bool msgboxon;
	
	bool firstup;
	
	
	
	private void Awake()
	{
		base.Awake();
		
		msgbox = DefSprite("npc/speech",1,1);
		
		msgbox.Set("zoomx,0;zoomy,0");
		msgbox.isCharacterAccessory = true;
				
		AddSprite(msgbox,true);
		
		// A random phase in [0,1) and a period of 3 to 6 seconds keep NPCs from pulsing in step.
		poffset = Random.value;
		pperiod = Random.Range(3f,6f);
		
		
		AddTweenable("happy",0f);
		
	}
	
	bool PlayerIsFacingMe()
	{
		// Player on the right (0.5 overlap allowed) must have negative xscale, on the left
		// positive; within 0.5 of centre either facing passes.
		if((GameState.player.x > tweenState["x"]-0.5f && GameState.player.xscale < 0f) || 
		(GameState.player.x < tweenState["x"]+0.5f && GameState.player.xscale > 0f))
		return true;
		
		return false;
		
	}
	
	private void Update ()
	{
		
		// chara is first used here, so it must be assigned before the first Update.
		if(!firstup)
		{
			
			Bounds physbounds = new Bounds(new Vector3(0,1f,0f), new Vector3(3f,6f,1f) );
							
			chara.SetBounds( physbounds );
			
			firstup = true;
			
		}
		
		if(name != "Trashchan" && name != "SpeakerBot")
		{
		// Sin on x and cos on y swing 0.02 around the base; invariant culture keeps a dot decimal
		// so it cannot clash with the comma separators.
		chara.cmd("zoomx,"+(0.7692307974459868 + 0.02 * Mathf.Sin(poffset*PI*2f + GameState.Uptime()*PI*2f / pperiod)).ToString(CultureInfo.InvariantCulture)+
		";zoomy,"+(0.7692307974459868 + 0.02 * Mathf.Cos(poffset*PI*2f + GameState.Uptime()*PI*2f / pperiod)).ToString(CultureInfo.InvariantCulture));
		}
			
		hitbox.min = new Vector3(tweenState["x"]-1.75f, tweenState["y"]-3f, 0f);
		
		hitbox.max = new Vector3(tweenState["x"]+1.75f, tweenState["y"]+1f, 0f);
		
		if( name == "Tsundere" && Mathf.Abs(tweenState["y"]-GameState.player.y) < 3f && GameState.dialog == false)
		{
			
			if(!TsunSpoken)
			{
			if(GameState.player.x < tweenState["x"])
			Set("zoomx,-1");
			else 
			Set("zoomx,1");
			}
			else
			{
				
			if(GameState.player.x < tweenState["x"])
			Set("zoomx,1");
			else 
			Set("zoomx,-1");
			
			}
			
			
			
			
		}
		
		// Moving over 3 units vertically or 5 horizontally away resets Tsundere, so her first text
		// plays again.
		if(TsunSpoken)
		if(Mathf.Abs(tweenState["y"]-GameState.player.y) > 3f || Mathf.Abs(tweenState["x"]-GameState.player.x) > 5f)
		TsunSpoken = false;
		
		msgbox.Set ("y", chara.height / 2 * chara.tweenState["zoomy"] + 0.3f);
		
		
		
		if( HitTest(GameState.player) && PlayerIsFacingMe() && canTalk && !GameState.dialog && !GameState.minigame && address != "")
		{
			
			if(!msgboxon && name != "SpeakerBot")
			{
			msgbox.cmd("bounceend,0.3;zoomx,1.2;zoomy,1.2;");
			msgboxon = true;
			
			if(name == "HomelessCoat")
			msgbox.Set("renderqueue,3100;");
			}
				
			if(HandleKeyDown(KeyCode.E) || HandleKeyDown(KeyCode.Space))
			{
				
				
				
				StopTweening();
				
				GameState.talkingTo = this;
				
				if(name != "Janitor" && name != "CandyShoppe" && name != "SpeakerBot" && name != "Monk" && name != "Twins")
				{
				if(GameState.player.x < tweenState["x"])
				Set("zoomx,-1");
				else 
				Set("zoomx,1");
				}
				
				
				if(name == "Tsundere" )
				{
					if(TsunSpoken)
					ReadText("TsundereBaka");
					else
					{
						ReadText(address);
						TsunSpoken = true;
					}
				}
				else
				ReadText(address);
							
			}
			
			
				
		}
		else if(msgboxon)
		{
			
			msgbox.cmd("bouncebegin,0.3;zoomx,0;zoomy,0;");
			msgboxon = false;
			
		}
		
		
		base.Update();
	}
	
	

}
