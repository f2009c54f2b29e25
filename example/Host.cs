// The host program: it does the Unity engine's part for the scenes whose classes are here. It builds
// a scene's objects, runs frames at 60 a second with the keys typed on standard input, one step a
// line (KEY[+KEY...] SECONDS, or wait SECONDS), and prints what the screen would show.
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

public static class Host
{
	/// <summary>
	/// Last text printed per TextMesh. A mesh not yet in here counts as empty, so an empty text is
	/// never printed.
	/// </summary>
	static Dictionary<TextMesh, string> shown = new Dictionary<TextMesh, string>();

	public static void Main(string[] args)
	{
		Open(args.Length > 0 ? args[0] : "Intro2");
		string line;
		while ((line = Console.ReadLine()) != null)
		{
			string[] step = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
			// Lines that are not exactly two words are skipped. "wait" holds no keys, and seconds
			// use a dot as the decimal separator.
			if (step.Length == 2)
				Hold(step[0] == "wait" ? string.Empty : step[0], float.Parse(step[1], CultureInfo.InvariantCulture));
		}
	}

	public static void Open(string scene)
	{
		// Registering again replaces each builder, so Open can be called any number of times.
		Scene<Intro2>("Intro2");
		Scene<Intro>("Intro");
		Scene<HubWorld>("HubWorld");
		Scene<GetToGoal>("GetToGoal");
		// Clears the held keys so a key from the last step does not carry into the new scene.
		Engine.keys.Clear();
		Engine.Load(scene);
	}

	static void Scene<T>(string name) where T : MonoBehaviour, new()
	{
		Engine.scenes[name] = () =>
		{
			Console.WriteLine("scene " + name);
			new GameObject("Main Camera").AddComponent<Camera>();
			new GameObject("GameText").AddComponent<TextMesh>();
			new GameObject("GameplayControl").AddComponent<T>();
		};
	}

	public static void Hold(string keys, float seconds)
	{
		Engine.keys.Clear();
		foreach (string k in keys.Split('+', StringSplitOptions.RemoveEmptyEntries))
			Engine.keys.Add(Enum.Parse<KeyCode>(k));
		// The step is rounded to whole frames: 0.1 s gives 6 frames and 0.25 s gives 15.
		for (int i = 0; i < Math.Round(seconds * 60); i++)
		{
			Engine.Step(1 / 60f);
			foreach (GameObject g in Engine.objects)
			{
				TextMesh t = g.GetComponent<TextMesh>();
				// "!t" also skips objects without a TextMesh and meshes that are destroyed.
				if (!t || t.text == (shown.GetValueOrDefault(t) ?? string.Empty))
					continue;
				// Later lines are indented six spaces to sit under the text after "text: ".
				Console.WriteLine("text: " + t.text.Replace("\n", "\n      "));
				shown[t] = t.text;
			}
		}
		string status = "status: " + Engine.scene;
		if (GameState.player)
			status += string.Format(CultureInfo.InvariantCulture, " player {0:0.00} {1:0.00} {2}", GameState.player.x, GameState.player.y, GameState.player.currentanim);
		Console.WriteLine(status + " dialog " + (GameState.dialog ? "on" : "off") + " minigame " + (GameState.minigame ? "on" : "off"));
	}
}
