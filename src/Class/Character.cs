/*
 * Keeps one sprite per animation name and shows only the current one, using alpha 1 for it and 0
 * for the rest. The animate, direction and frame calls go to the current sprite, so one must be
 * set first or the lookup throws.
 */
using UnityEngine;
using System.Collections.Generic;

public class Character : ActorFrame
{
	public Bounds					hitbox;
	
	public string					currentanim = string.Empty;
	
	private Dictionary<string, GameSprite> sprites = new Dictionary<string, GameSprite>();
	
	public void AddSprite(GameSprite sprite, string anim, bool attach){
		AddSprite(sprite, attach);
		sprites[anim] = sprite;
		sprite.Set("alpha", anim == currentanim ? 1 : 0);
	}
	
	public void DefaultSprite(GameSprite sprite){
		AddSprite(sprite, "default", true);
		SetCharacterAnim("default");
	}
	
	public void SetCharacterAnim(string anim){
		if(anim == currentanim)
			return;
		
		currentanim = anim;
		foreach(KeyValuePair<string, GameSprite> s in sprites){
			s.Value.Set("alpha", s.Key == anim ? 1 : 0);
		}
		// An unknown name throws here, after the alphas and currentanim have already changed.
		sprites[anim].SetAnim(anim);
	}
	
	public void animate(bool a){
		sprites[currentanim].animate = a;
	}
	
	public void animDir(int d){
		sprites[currentanim].animDir = d;
	}
	
	public void SetState(int frame){
		sprites[currentanim].SetState(frame);
	}
	
	public bool HitTest(Player p){
		return hitbox.Intersects(p.hitbox);
	}
}
