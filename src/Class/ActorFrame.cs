/*
 * Reparents given actors, sprites included, under this object's transform; with attach false
 * nothing happens.
 */
using UnityEngine;

public class ActorFrame : Actor
{
	public void AddActor(Actor actor, bool attach){
		if(attach)
			actor.transform.parent = transform;
	}
	
	public void AddSprite(GameSprite sprite, bool attach){
		AddActor(sprite, attach);
	}
}
