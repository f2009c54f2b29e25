// Stand-in for the Unity engine. Not Unity's API: for the host program only, which does the engine's
// part: the table of scene builders, the keys held, and one frame step.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		public static Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		public static HashSet<KeyCode> keys = new HashSet<KeyCode>();
		public static List<GameObject> objects = new List<GameObject>();
		public static string scene;

		internal static HashSet<KeyCode> lastKeys = new HashSet<KeyCode>();
		internal static string nextScene;
		internal static string failedScene;
		static List<MonoBehaviour> behaviours = new List<MonoBehaviour>();

		public static void Step(float deltaTime)
		{
			Time.deltaTime = deltaTime;
			Time.time += deltaTime;
			// Unity's realtimeSinceStartup follows the wall clock, but here it advances only by
			// each step's deltaTime.
			Time.realtimeSinceStartup += deltaTime;
			foreach (MonoBehaviour b in behaviours.ToArray())
				if (!b.started && !b.destroyed)
				{
					b.started = true;
					b.start?.Invoke();
				}
			foreach (MonoBehaviour b in behaviours.ToArray())
				if (b.started && !b.destroyed)
					b.update?.Invoke();
			lastKeys = new HashSet<KeyCode>(keys);
			foreach (GameObject g in objects.ToArray())
				for (Transform t = g.transform; t != null; t = t.parent)
					if (t.gameObject.doomed)
					{
						Remove(g);
						break;
					}
			if (nextScene != null)
				Load(nextScene);
		}

		public static void Load(string name)
		{
			nextScene = null;
			failedScene = null;
			foreach (GameObject g in objects.ToArray())
				Remove(g);
			scene = name;
			scenes[name]();
		}

		internal static void Register(MonoBehaviour b)
		{
			b.started = false;
			b.start = Message(b, "Start");
			b.update = Message(b, "Update");
			behaviours.Add(b);
			Message(b, "Awake")?.Invoke();
		}

		static Action Message(MonoBehaviour b, string name)
		{
			for (Type t = b.GetType(); t != typeof(MonoBehaviour); t = t.BaseType)
			{
				MethodInfo m = t.GetMethod(name, BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
				if (m != null)
					return (Action)Delegate.CreateDelegate(typeof(Action), b, m);
			}
			return null;
		}

		static void Remove(GameObject g)
		{
			g.destroyed = true;
			objects.Remove(g);
			foreach (Component c in g.components)
			{
				c.destroyed = true;
				if (c is MonoBehaviour b)
					behaviours.Remove(b);
			}
		}
	}
}
