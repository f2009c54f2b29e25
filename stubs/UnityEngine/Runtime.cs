// Stand-in for the Unity engine: time, input, logging, the application's paths and resources.
using System;
using System.IO;

namespace UnityEngine
{
	public enum KeyCode { Space, Return, Escape, LeftShift, LeftControl, RightControl, UpArrow, DownArrow, LeftArrow, RightArrow, A, D, E, L, P, S, W }

	public static class Time
	{
		public static float deltaTime { get; internal set; }
		public static float time { get; internal set; }
		public static float realtimeSinceStartup { get; internal set; }
	}

	public static class Input
	{
		public static bool GetKey(KeyCode k)
		{
			return Engine.keys.Contains(k);
		}

		public static bool GetKeyDown(KeyCode k)
		{
			return Engine.keys.Contains(k) && !Engine.lastKeys.Contains(k);
		}

		public static float GetAxisRaw(string axisName)
		{
			switch (axisName)
			{
				case "Horizontal": return Held(KeyCode.RightArrow, KeyCode.D) - Held(KeyCode.LeftArrow, KeyCode.A);
				case "Vertical": return Held(KeyCode.UpArrow, KeyCode.W) - Held(KeyCode.DownArrow, KeyCode.S);
				case "Jump": return Held(KeyCode.Space);
				case "Sprint": return Held(KeyCode.LeftShift);
				case "Interact": return Held(KeyCode.E);
				case "Submit": return Held(KeyCode.Return);
				case "Cancel": return Held(KeyCode.Escape);
			}
			throw new ArgumentException("Input Axis " + axisName + " is not setup.");
		}

		static float Held(params KeyCode[] keys)
		{
			foreach (KeyCode k in keys)
				if (GetKey(k))
					return 1;
			return 0;
		}
	}

	public static class Debug
	{
		public static void Log(object message)
		{
			Console.Error.WriteLine(message);
		}

		public static void LogError(object message)
		{
			Console.Error.WriteLine("error: " + message);
		}
	}

	public static class Application
	{
		static string path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "unity3d");

		public static string persistentDataPath
		{
			// Unity's persistentDataPath has no setter; this one can be reassigned and creates the
			// directory on read.
			get { Directory.CreateDirectory(path); return path; }
			set { path = value; }
		}
	}

	public class TextAsset : Object
	{
		public string text { get; private set; }

		public TextAsset(string text)
		{
			this.text = text;
		}
	}

	public static class Resources
	{
		public static Object Load(string path)
		{
			// Only a .txt file becomes a TextAsset, so nothing loads as a Texture2D, unlike Unity.
			string file = Path.Combine(AppContext.BaseDirectory, "Assets", "Resources", path + ".txt");
			return File.Exists(file) ? new TextAsset(File.ReadAllText(file)) : null;
		}
	}
}
