// Stand-in for the Unity engine: GameObject and PrimitiveType.
using System.Collections.Generic;

namespace UnityEngine
{
	public enum PrimitiveType { Quad }

	public class GameObject : Object
	{
		internal List<Component> components = new List<Component>();

		public Transform transform { get; private set; }
		public int layer;

		public GameObject() : this("New Game Object")
		{
		}

		public GameObject(string name)
		{
			this.name = name;
			transform = Attach(new Transform());
			Engine.objects.Add(this);
		}

		public T AddComponent<T>() where T : Component, new()
		{
			return Attach(new T());
		}

		internal T Attach<T>(T c) where T : Component
		{
			c.gameObject = this;
			components.Add(c);
			if (c is MonoBehaviour b)
				Engine.Register(b);
			return c;
		}

		public T GetComponent<T>() where T : Component
		{
			foreach (Component c in components)
				if (c is T t)
					return t;
			return null;
		}

		public static GameObject Find(string name)
		{
			foreach (GameObject g in Engine.objects)
				if (g.name == name && !g.destroyed)
					return g;
			return null;
		}

		public static GameObject CreatePrimitive(PrimitiveType type)
		{
			GameObject g = new GameObject(type.ToString());
			// Unlike Unity, whose Quad primitive also gets a MeshCollider and triangles, this quad
			// has neither.
			Mesh m = new Mesh();
			m.vertices = new Vector3[] { new Vector3(-0.5f, -0.5f, 0), new Vector3(0.5f, 0.5f, 0), new Vector3(0.5f, -0.5f, 0), new Vector3(-0.5f, 0.5f, 0) };
			m.uv = new Vector2[] { new Vector2(0, 0), new Vector2(1, 1), new Vector2(1, 0), new Vector2(0, 1) };
			m.RecalculateBounds();
			g.AddComponent<MeshFilter>().mesh = m;
			g.AddComponent<MeshRenderer>().material = new Material(Shader.Find("Standard"));
			return g;
		}
	}
}
