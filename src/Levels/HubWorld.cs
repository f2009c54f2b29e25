/*
 * Builds the hub level once in Start: collision boxes, a black fader, stacked background layers
 * sharing one bounding box, character CG textures and NPCs, then the player, camera, GUI and the
 * fade. One NPC gets a four-command patrol loop and is moved far below the map until a flag allows
 * it. Camera limits come from the first layer's bounds, so they follow the box all layers share.
 * Update only defers to Level.
 */
using UnityEngine;

public class HubWorld : Level
{

	private GameSprite bg1;
	private GameSprite bg2;
	private GameSprite bg3;
	private GameSprite bg4;
	private GameSprite bg5;
	private GameSprite bg6; // neon
	private GameSprite bg7;
	private GameSprite bg8;
	private GameSprite bg9; // smoke
	private GameSprite bg10;
	
	private int updates = 0;
	private bool firstMessage = false;
	
	public HubWorld(){}

	////////////////////////	
	//  LEVEL FUNCTIONS   //
	////////////////////////
	
	private void Start(){
		base.Start();
		
		// Spawn point; the player and starting camera below read it, so it must be set before
		// them.
		spawnx = 22.41250f;
		spawny = -7.728125f;
		
		// Boxes are grouped by their last two arguments: wide, one-unit-tall boxes with 0,0, then
		// one-unit-wide boxes with 1,1, then 1,0, then 3,1.
		AddHitbox(5.30468750f, 13.68125f, 16.090626f, 1.00f, 0, 0);
		AddHitbox(-6.2859373f, 7.8546877f, 12.0312500f, 1.00f, 0, 0);
		AddHitbox(-5.878125f, 1.5109375f, 27.975f, 1.00f, 0, 0);
		AddHitbox(20.18125f, 8.1671880f, 15.778125f, 1.00f, 0, 0);
		AddHitbox(26.978125f, 15.5875f, 22.525f, 1.00f, 0, 0);
		AddHitbox(7.8687500f, -8.7359370f, 45.893750f, 1.00f, 0, 0);
		AddHitbox(19.4953120f, -1.6140625f, 6.19375f, 1.00f, 0, 0);
		
		AddHitbox(9.19843800f, -7.8171873f, 1.000000000f, 10.3125000000f, 1, 1);
		
		AddHitbox(26.946875f, 15.589063f, 1.00f, 0.96875f, 1, 1);
		AddHitbox(20.385937f, 9.1203130f, 1.00f, 5.5625f, 1, 1);
		
		AddHitbox(24.7125f, -1.5671875f, 1.00f, 1.00f, 1, 1);
		AddHitbox(21.11875f, 1.5421875f, 1.00f, 0.96875f, 1, 1);
		
		AddHitbox(4.74375000f, 7.80625f, 1.00f, 1.00f, 1, 1);
		
		AddHitbox(-6.30156230f, 1.2453125f, 1.000000000f, 33.5609360f, 1, 0);
		AddHitbox(52.698437f, -8.1296877f, 1.000000000f, 49.1812500f, 1, 0);
		
		AddHitbox(23.134375f, -0.62812500f, 1.00f, 9.834375f, 3, 1);
		AddHitbox(32.665627f, 9.2140630f, 1.00f, 7.40625f, 3, 1);
		AddHitbox(5.20625000f, 8.807813f, 1.00f, 5.88125f, 3, 1);
		
		// Queue 6000 is above every layer below, and the quad is twice the screen size in each
		// dimension.
		fader = DefQuad(new Color(0,0,0,1));
		fader.Set("renderqueue", 6000);
		fader.SetLayer(5);
		fader.SetXYWH(0, 0, ScreenWidth * 2, ScreenHeight * 2);
		
		
		// Centre (24.64, 19.17) and size 61 by 57 give a minimum of (-5.864, -9.333), the same
		// corner and size as the full-map layers, so every layer reports the whole map.
		Bounds b = new Bounds(new Vector3(24.635937f, 19.1664047f, 0f), new Vector3(61f, 56.9984360f, 1f));
		
		// Back layers use queues 1000 to 1004 in stacking order; neon, smoke and the three smaller
		// overlays use 3003 to 3005.
		bg1 = DefSprite("15 - BG", 1, 1);
		bg1.MakeBG(-5.8640623f, -9.3328123f, 61.0000000f, 56.9984360f);
		bg1.Set("renderqueue", 1000);
		bg1.SetBounds(b);
		
		bg2 = DefSprite("05 - INTERIORS", 1, 1);
		bg2.MakeBG(9.35625f, -7.20625f, 11.100f, 17.303125f);
		bg2.Set("renderqueue", 1001);
		bg2.SetBounds(b);
		
		bg3 = DefSprite("04 - BUILDINGS", 1, 1);
		bg3.MakeBG(-5.8640623f, -9.3328123f, 61.0000000f, 56.9984360f);
		bg3.Set("renderqueue", 1002);
		bg3.SetBounds(b);
		
		bg4 = DefSprite("03 - MOVEABLE", 1, 1);
		bg4.MakeBG(7.568750f, -5.171875f, 25.371876f, 30.0828130f);
		bg4.Set("renderqueue", 1003);
		bg4.SetBounds(b);
		
		bg5 = DefSprite("03 - ARROWS", 1, 1);
		bg5.MakeBG(-5.8640623f, -9.3328123f, 61.0000000f, 56.9984360f);
		bg5.Set("renderqueue", 1004);
		bg5.SetBounds(b);
		
		bg6 = DefSprite("02 - NEON", 1, 1);
		bg6.MakeBG(-5.8640623f, -9.3328123f, 61.0000000f, 56.9984360f);
		bg6.Set("renderqueue", 3004);
		bg6.SetBounds(b);
		
		bg7 = DefSprite("sushigate", 1, 1);
		bg7.MakeBG(12.46093700f, 1.7140625f, 10.171875f, 2.58750000f);
		bg7.Set("renderqueue", 3003);
		bg7.SetBounds(b);
		
		bg8 = DefSprite("screentop", 1, 1);
		bg8.MakeBG(36.2640600f, 14.65625f, 12.2812500f, 2.52968740f);
		bg8.Set("renderqueue", 3003);
		bg8.SetBounds(b);
		
		bg9 = DefSprite("01 - SMOKE", 1, 1);
		bg9.MakeBG(-5.8640623f, -9.3328123f, 61.0000000f, 56.9984360f);
		bg9.Set("renderqueue", 3005);
		bg9.SetBounds(b);
		
		bg10 = DefSprite("ramenb", 1, 1);
		bg10.MakeBG(11.32343800f, -0.46250f, 9.84375f, 3.28125f);
		bg10.Set("renderqueue", 3003);
		bg10.SetBounds(b);
		
		LoadCG("ASSISTANT01");
		LoadCG("BARTENDER01");
		LoadCG("BOUNCER01");
		LoadCG("FOODIE01");
		LoadCG("GEISHA01");
		LoadCG("HOMELESS01");
		LoadCG("SCIENTIST01");
		LoadCG("SUSHI01");
		LoadCG("TATTOO01");
		LoadCG("CANDY01");
		LoadCG("TSUNDERE01");		
		
		// Each call passes a position, two names and a code string; CandyShoppe2 alone passes an
		// empty second name.
		MakeNPC(9.0234375f, 17.728125f, "CandyShoppe", "CandyShoppe", "12-1"); // Candy - panel 1
		MakeNPC(21.5640625f, 1.153125f, "HomelessCoat", "HomelessCoat", "21");
		MakeNPC(10.27968750f, 3.4703126f, "TattooGirl", "TattooGirl", "26");
		MakeNPC(39.13906f, -5.7140627f, "Soldier", "Soldier", "19"); // Soldier
		MakeNPC(-4.55f, 10.4375f, "SpeakerBot", "SpeakerBot", "27");
		MakeNPC(36.3781240f, -6.2531250f, "Headless", "Headless", "18");
		MakeNPC(16.99375f, 5.4171877f, "Bartender", "Bartender", "15"); // Bartender - panel 1
		// Kept for the patrol commands and flag check below.
		NPC trash = MakeNPC(22.7031250f, -6.8546877f, "Trashchan", "Trashchan", "02");
		MakeNPC(-0.16562500f, 3.9312500f, "Twins", "Twins", "07"); // Twins
		MakeNPC(46.62187500f, -5.5468750f, "Geisha", "Geisha", "14");
		MakeNPC(17.560938f, -6.4953127f, "ITGuy", "ITGuy", "08");
		MakeNPC(30.464062f, -5.4515624f, "Bouncer", "Bouncer", "06");
		MakeNPC(30.103125f, 18.417187f, "Monk", "Monk", "09");
		MakeNPC(16.09218800f, 16.1484380f, "Reader", "Reader", "05"); // Reader
		MakeNPC(-0.69531250f, 10.4468750f, "Assistant", "Assistant", "17");
		MakeNPC(13.94375f, 5.9593750f, "SushiShoppe", "SushiShoppe", "10"); // Sushi - panel 1
		MakeNPC(3.6984375f, 4.118750f, "Janitor", "Janitor", "23"); // Janitor
		MakeNPC(14.94062500f, -3.6515625f, "NoodleShoppe", "NoodleShoppe", "11");
		MakeNPC(31.446875f, 11.156250f, "Scientist", "Scientist", "13");
		MakeNPC(7.5859375f, 16.578125f, "CandyShoppe2", string.Empty, "12-2"); // Candy - panel 2
		MakeNPC(3.792187500f, 10.71875f, "Butler", "Butler", "01");
		MakeNPC(25.27968800f, -5.7578125f, "ChubbyGirl", "ChubbyGirl", "20");
		MakeNPC(51.76718800f, -6.6171875f, "Dog", "Dog", "03");
		MakeNPC(12.42343800f, -6.3140626f, "Tsundere", "Tsundere", "16"); // Tsundere
		MakeNPC(43.14062500f, -5.9171877f, "Shyster", "Shyster", "24");
		MakeNPC(45.49218800f, 18.1093750f, "CatDroid", "CatDroid", "22");
		MakeNPC(25.18750000f, 10.8953120f, "FortuneTeller", "FortuneTeller", "25");
		MakeNPC(49.74218800f, -6.4296875f, "HomelessAndroid", "HomelessAndroid", "04"); // Homeless Android
		
		
		
		// The four commands chain through queuecommand into a loop: walk right 2 units, pause,
		// walk left 2 units, pause. zoomx mirrors the sprite per direction, and the two moves
		// cancel so it does not drift.
		trash.AddCommand("walkleft", "vibrate,0,0,0;zoomx,-1;linear,2;addx,-2;queuecommand,stopleft");
		trash.AddCommand("stopleft", "vibrate,0,0.05,0;sleep,2;queuecommand,walkright");
		trash.AddCommand("walkright", "vibrate,0,0,0;zoomx,1;linear,2;addx,2;queuecommand,stopright");
		trash.AddCommand("stopright", "vibrate,0,0.05,0;sleep,2;queuecommand,walkleft");
		
		// Starting with walkright makes the first move go right.
		trash.QueueCommand("walkright");
		
		// A missing flag reads as -1, so the NPC stays hidden until trashTalkM1 is set to 1 or
		// more.
		if(GameState.GetFloat("trashTalkM1") < 1){
			trash.Set("y", -1000);
		}
		
		
		// Camera starts 1.5 units above the spawn point.
		cx = spawnx;
		cy = spawny + 1.5f;
		
		// The new Player goes into GameState for other code and into the level's own field.
		GameState.player = new GameObject().AddComponent<Player>();
		GameState.player.gameObject.name = "PlayerChara";
		player = GameState.player;
		player.x = spawnx;
		player.y = spawny;
		player.yspd = 0;
		
		ChangeCamSize(10);
		
		// Created here, so GameState.AddText works only after this Start has run.
		GameState.gui = new GameObject().AddComponent<MyGUILayer>();
		GameState.gui.gameObject.name = "GUI";
		
		fader.ApplyTweenDelay(2,1,0,"linear", "alpha", "abs");
		
		// bg1's bounds were replaced with b, so the limits are x -5.86 to 55.14 and y -9.33 to
		// 47.67.
		camLeft = bg1.GetBounds().min.x;
		camRight = bg1.GetBounds().max.x;
		camTop = bg1.GetBounds().max.y;
		camBottom = bg1.GetBounds().min.y;
		
		GameState.curZone = "HubWorld";
		
	}
	
	private void Update(){
		base.Update();
	}
	
	
	
	
}
