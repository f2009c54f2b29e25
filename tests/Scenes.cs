/*
 * Helpers for the tests. Fresh resets the save file, the GameState flags and modes, and sends
 * console output and errors to new writers. Open does the same, then loads a scene through the
 * host. Find and Frame reach scene objects and a private animation field.
 */
using System;
using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public static class Scenes
{
	public static StringWriter Output;
	public static StringWriter Errors;

	public static void Fresh()
	{
		// Every test shares this folder and the static GameState, so the tests run one at a time.
		Application.persistentDataPath = Path.Combine(Path.GetTempPath(), "hubworld-tests");
		File.Delete(Application.persistentDataPath + "/data.gd");
		GameState.flags.Clear();
		GameState.menustate = 0;
		GameState.gotoZone = string.Empty;
		GameState.dialog = false;
		GameState.minigame = false;
		GameState.lockinput = false;
		Output = new StringWriter();
		Errors = new StringWriter();
		Console.SetOut(Output);
		Console.SetError(Errors);
	}

	public static void Open(string scene)
	{
		Fresh();
		Host.Open(scene);
	}

	public static T Find<T>(string name) where T : Component
	{
		return GameObject.Find(name).GetComponent<T>();
	}

	public static int Frame(GameSprite sprite)
	{
		return (int)typeof(GameSprite).GetField("currentanimframe", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(sprite);
	}
}
