/*
 * Shows dialog text in a copy of the GameText object and advances it on Space or E, bypassing the
 * input lock, until NextLine runs out.
 */
using UnityEngine;

public class MyGUILayer : GameBase
{
	private TextMesh				box;
	private float					shownAt;
	
	private void Awake(){
		box = Instantiate(GameObject.Find("GameText"), transform, true).GetComponent<TextMesh>();
	}
	
	public void AddText(string s){
		box.text = s;
		shownAt = Time.time;
	}
	
	private void Update(){
		// Ignores the frame the text appeared in, so a key press in that frame does not skip it.
		if(!GameState.dialog || shownAt == Time.time)
			return;
		
		if(HandleKeyDown(KeyCode.Space, true) || HandleKeyDown(KeyCode.E, true)){
			if(!NextLine()){
				box.text = string.Empty;
				GameState.dialog = false;
			}
		}
	}
}
