/*
 * Lets the player steer a red square with W, A, S and D until HitTest finds it on a blue square,
 * which sets the minigame to won.
 */
using UnityEngine;

public class GetToGoal : Minigame
{
	private GameSprite bg;
	private GameSprite redQuad;
	private GameSprite blueQuad;
	
	/// <summary>
	/// Red square position, starting at -4, 0 to match the x it is given in awake.
	/// </summary>
	private float		ax;
	private float		ay;
	
	public GetToGoal(){}

	////////////////////////	
	// MINIGAME FUNCTIONS //
	////////////////////////
	
	public override void MinigameAwake(){
		
		bg = DefQuad(new Color(0,0,0,1));
		redQuad = DefQuad(new Color(1,0,0,1));
		blueQuad = DefQuad(new Color(0,0,1,1));
		
		ax = -4;
		ay = 0;
		
		AddSprite(bg, true);
		AddSprite(redQuad, true);
		AddSprite(blueQuad, true);
		
		// Squares use queue 3201 so they draw above the background at 3200.
		bg.Set("renderqueue,3200;zoomx,12;zoomy,9;");
		redQuad.Set("renderqueue,3201;x,-4");
		blueQuad.Set("renderqueue,3201;x,4");
		
	}
	
	
	public override void MinigameUpdate(){
		if(HandleKey(KeyCode.A, false)){
			// Moves 3 units per second, however fast frames run.
			ax -= 3 * Time.deltaTime;
		}
		if(HandleKey(KeyCode.D, false)){
			ax += 3 * Time.deltaTime;
		}
		
		if(HandleKey(KeyCode.W, false)){
			ay += 3 * Time.deltaTime;
		}
		if(HandleKey(KeyCode.S, false)){
			ay -= 3 * Time.deltaTime;
		}
		
		redQuad.SetXY(ax, ay);
		
		if(redQuad.HitTest(blueQuad)){
			game_state = MinigameState.won;
		}		
		
	}
	
}
