/*
 * Minigame base: flags GameState.minigame on Awake, runs MinigameUpdate each frame while playing,
 * and on won clears the flag and destroys itself.
 */
using UnityEngine;

public class Minigame : ActorFrame
{
	public MinigameState			game_state;
	
	public virtual void MinigameAwake(){}
	
	public virtual void MinigameUpdate(){}
	
	private void Awake(){
		base.Awake();
		game_state = MinigameState.playing;
		GameState.minigame = true;
		MinigameAwake();
	}
	
	private void Update(){
		if(game_state == MinigameState.playing)
			MinigameUpdate();
		
		if(game_state == MinigameState.won){
			GameState.minigame = false;
			Destroy(gameObject);
		}
	}
}
