/*
 * Keeps process-wide state in static fields: inventory tables, zone names, input axis values,
 * dialog text, flag stores, loaded CG textures and references to the active level, player, GUI and
 * conversation partner. Flags live in two dictionaries, one for floats and one for strings, so a
 * name can hold a value in each; SetFlag picks the store by argument type. Reading a missing flag
 * logs an error and returns a sentinel instead of throwing.
 */
using UnityEngine;
using System.Collections.Generic;

public static class GameState
{
	/// <summary>
	/// Real seconds since startup, unaffected by Time.timeScale.
	/// </summary>
	public static float Uptime(){
		return Time.realtimeSinceStartup;
	}
	
	/// <summary>
	/// Names of tween curve kinds, such as the "linear" string HubWorld passes to ApplyTweenDelay.
	/// </summary>
	public static List<string> tweenTypes = new List<string>{"sleep", "linear", "accelerate", "decelerate", "circin", "circout", "quadin", "quadout", "quadboth", "quadinout", "spring", "bouncebegin", "bounceend"};
	
	public static Dictionary<string, int> inventory = new Dictionary<string, int>();
	public static Dictionary<string, string> inventoryNames = new Dictionary<string, string>();
	public static Dictionary<string, string> inventoryDescriptions = new Dictionary<string, string>();
	public static Dictionary<string, int> inventoryKey = new Dictionary<string, int>();
	public static Dictionary<string, string> inventoryKeyNames = new Dictionary<string, string>();
	public static Dictionary<string, string> inventoryKeyDescriptions = new Dictionary<string, string>();
	
	/// <summary>
	/// Names the zone now loaded; HubWorld.Start sets it to "HubWorld".
	/// </summary>
	public static string 				curZone = string.Empty;
	
	public static string 				gotoZone = string.Empty;
	
	public static int			 		menustate = 0;
	
	public static Level					level;
	
	/// <summary>
	/// Pre-seeded so lookups by these seven axis names never miss.
	/// </summary>
	public static Dictionary<string, float> axisStatus = new Dictionary<string, float>{{"Horizontal", 0}, {"Vertical", 0}, {"Interact", 0}, {"Sprint", 0}, {"Jump", 0}, {"Submit", 0}, {"Cancel", 0}};
	
	public static bool updatedAxes;
	
	public static Dictionary<string, float> cheats = new Dictionary<string, float>{{"AllCG", 0}, {"FastRun", 0}};
	
	public static TextAsset				dialogFile;
	public static string[]				dialogLines;
	public static Dictionary<string, int>	dialogIndex = new Dictionary<string, int>();
	
	public static int					lastLine = 0;
	public static int					storedLine = 0;
	
	public static Dictionary<string, float> flags = new Dictionary<string, float>();
	public static Dictionary<string, string> stringflags = new Dictionary<string, string>();
	
	public static Dictionary<string, Texture2D> CGs = new Dictionary<string, Texture2D>();
	
	public static Player 				player;
	public static MyGUILayer 			gui;
	
	public static bool lockinput = false;
	public static bool minigame = false;
	
	public static bool dialog = false;
	
	public static bool initflags = false;
	
	public static Actor 				talkingTo;

	////////////////////////
	//     FUNCTIONS      //
	////////////////////////
	
	public static void SetFlag(string s, float val){
		SetFloat(s, val);
	}
	
	public static void SetFlag(string s, string val){
		SetString(s, val);
	}
	
	public static float GetFlag(string s){
		return GetFloat(s);
	}
	
	
	public static void SetFloat(string s, float val){
		flags[s] = val;
	}
	
	/// <summary>
	/// Missing flags read as -1, so a caller comparing with "less than 1", as HubWorld does, treats
	/// a missing flag like an unset one.
	/// </summary>
	public static float GetFloat(string s){
		if(flags.ContainsKey(s)){
			return flags[s];
		} else {
			Debug.LogError("Flag " + s + " does not exist");
			return -1;
		}
	}
	
	public static void SetString(string s, string val){
		stringflags[s] = val;
	}
	
	public static string GetString(string s){
		if(stringflags.ContainsKey(s)){
			return stringflags[s];
		} else {
			Debug.LogError("String flag " + s + " does not exist");
			return string.Empty;
		}
	}
	
	/// <summary>
	/// Needs gui assigned first; HubWorld.Start creates it.
	/// </summary>
	public static void AddText(string s){
		gui.AddText(s);
	}
	
}
