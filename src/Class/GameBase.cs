/*
 * Base behaviour with input checks that obey GameState.lockinput unless forced, factories for
 * sprite quads and NPCs, and a line-based dialog script. The script is loaded once from the dialog
 * resource and split into sections at "#" labels. Within a section, "$name value" lines set flags
 * and other non-blank lines are shown one by one.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Globalization;

public class GameBase : MonoBehaviour
{
	public const float PI = Mathf.PI;
	
	public float lockinput;
	
	private static Dictionary<string, float> lastAxisStatus = new Dictionary<string, float>();
	
	public float ScreenHeight {
		// Orthographic size is half the view height: size 5 gives 10 units, and with aspect 16/9
		// the width is about 17.8.
		get { return 2 * Camera.main.orthographicSize; }
	}
	
	public float ScreenWidth {
		get { return ScreenHeight * Camera.main.aspect; }
	}
	
	public void ChangeCamSize(float s){
		Camera.main.orthographicSize = s;
	}
	
	public bool HandleKey(KeyCode k, bool force = false){
		return (force || !GameState.lockinput) && Input.GetKey(k);
	}
	
	public bool HandleKeyDown(KeyCode k, bool force = false){
		return (force || !GameState.lockinput) && Input.GetKeyDown(k);
	}
	
	public bool HandleAxis(string s, float dir = 1, bool force = false){
		return (force || !GameState.lockinput) && Input.GetAxisRaw(s) * dir > 0;
	}
	
	public bool HandleAxisDown(string s, float dir = 1, bool force = false){
		// Axes are snapshotted only while GameState.updatedAxes is false, and only those already
		// keyed in GameState.axisStatus.
		if(!GameState.updatedAxes){
			foreach(string a in new List<string>(GameState.axisStatus.Keys)){
				lastAxisStatus[a] = GameState.axisStatus[a];
				GameState.axisStatus[a] = Input.GetAxisRaw(a);
			}
			GameState.updatedAxes = true;
		}
		// True only on the press edge: last 0 and now 1 with dir 1 gives true, while 1 held both
		// times gives false.
		return HandleAxis(s, dir, force) && lastAxisStatus[s] * dir <= 0;
	}
	
	public GameSprite DefSprite(string path, int h, int v){
		GameObject quad = GameObject.CreatePrimitive(PrimitiveType.Quad);
		quad.name = path;
		GameSprite sprite = quad.AddComponent<GameSprite>();
		sprite.Init(path, h, v);
		return sprite;
	}
	
	public GameSprite DefQuad(Color c){
		GameSprite sprite = DefSprite(string.Empty, 1, 1);
		sprite.diffuse(c);
		return sprite;
	}
	
	public NPC DefNPC(string name, string dialog){
		NPC npc = new GameObject(name).AddComponent<NPC>();
		npc.address = dialog;
		return npc;
	}
	
	public void LoadCG(string name){
		GameState.CGs[name] = Resources.Load("CG/" + name) as Texture2D;
	}
	
	////////////////////////
	//   DIALOG & FLAGS   //
	////////////////////////
	
	public void RunScript(string name){
		// Only flag lines run here; text lines are skipped, and an unknown label throws
		// KeyNotFoundException.
		LoadDialog();
		for(int i = GameState.dialogIndex[name] + 1; i < GameState.dialogLines.Length && !IsLabel(GameState.dialogLines[i]); i++){
			SetFlagLine(GameState.dialogLines[i]);
		}
	}
	
	public void ReadText(string address){
		LoadDialog();
		// The cursor sits on the label line, so NextLine's pre-increment starts on the line below
		// it.
		GameState.lastLine = GameState.dialogIndex[address];
		GameState.dialog = NextLine();
	}
	
	public bool NextLine(){
		// For the lines "#a", "Hi", "$met 1", "Bye": the first call shows Hi, the second sets met
		// and shows Bye, and the third returns false.
		while(++GameState.lastLine < GameState.dialogLines.Length && !IsLabel(GameState.dialogLines[GameState.lastLine])){
			string line = GameState.dialogLines[GameState.lastLine];
			if(!SetFlagLine(line) && line.Trim() != string.Empty){
				GameState.AddText(line);
				return true;
			}
		}
		return false;
	}
	
	private static void LoadDialog(){
		if(GameState.dialogFile)
			return;
		GameState.dialogFile = Resources.Load("dialog") as TextAsset;
		GameState.dialogLines = GameState.dialogFile.text.Replace("\r", string.Empty).Split('\n');
		for(int i = 0; i < GameState.dialogLines.Length; i++){
			if(IsLabel(GameState.dialogLines[i]))
				GameState.dialogIndex[GameState.dialogLines[i].Substring(1).Trim()] = i;
		}
	}
	
	private static bool IsLabel(string line){
		return line.StartsWith("#");
	}
	
	private static bool SetFlagLine(string line){
		if(!line.StartsWith("$"))
			return false;
		// A count of 2 keeps spaces inside the value; with no space at all, flag[1] throws
		// IndexOutOfRangeException.
		string[] flag = line.Substring(1).Trim().Split(' ', 2);
		float value;
		// Values that parse as invariant-culture floats become numeric flags, so "$gold 2.5"
		// stores 2.5; anything else is stored as text.
		if(float.TryParse(flag[1], NumberStyles.Float, CultureInfo.InvariantCulture, out value))
			GameState.SetFlag(flag[0], value);
		else
			GameState.SetFlag(flag[0], flag[1]);
		return true;
	}
}
