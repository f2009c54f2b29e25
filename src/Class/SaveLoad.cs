/*
 * Writes the current zone, then one tab-separated line per flag (n for numbers, s for strings), to
 * data.gd in the persistent data path. Load reads the file back by setting gotoZone and each flag,
 * and does nothing if the file is missing.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Globalization;
using System.IO;

public static class SaveLoad
{
	public static void Save(){
		List<string> lines = new List<string>();
		lines.Add(GameState.curZone);
		foreach(KeyValuePair<string, float> f in GameState.flags){
			// Invariant culture keeps '.' as the decimal mark, so Load's parse matches the saved
			// text on any locale.
			lines.Add("n\t" + f.Key + "\t" + f.Value.ToString(CultureInfo.InvariantCulture));
		}
		foreach(KeyValuePair<string, string> f in GameState.stringflags){
			lines.Add("s\t" + f.Key + "\t" + f.Value);
		}
		File.WriteAllLines(Application.persistentDataPath + "/data.gd", lines);
	}
	
	public static void Load(){
		if(!File.Exists(Application.persistentDataPath + "/data.gd"))
			return;
		
		string[] lines = File.ReadAllLines(Application.persistentDataPath + "/data.gd");
		GameState.gotoZone = lines[0];
		for(int i = 1; i < lines.Length; i++){
			string[] f = lines[i].Split('\t');
			if(f[0] == "n")
				GameState.SetFlag(f[1], float.Parse(f[2], CultureInfo.InvariantCulture));
			else
				GameState.SetFlag(f[1], f[2]);
		}
	}
}
