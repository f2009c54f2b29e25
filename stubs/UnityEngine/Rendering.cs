// Stand-in for the Unity engine: transforms, meshes, materials, text and the camera, with no rendering.
namespace UnityEngine
{
	public enum TextAlignment { Left, Center, Right }

	public class Transform : Component
	{
		public Vector3 localPosition;
		public Vector3 localScale = new Vector3(1, 1, 1);
		public Transform parent;
	}

	public class Renderer : Component
	{
		public Material material;
	}

	public class MeshRenderer : Renderer
	{
	}

	public class MeshFilter : Component
	{
		public Mesh mesh;

		public Mesh sharedMesh
		{
			get { return mesh; }
			set { mesh = value; }
		}
	}

	public class Mesh : Object
	{
		public Vector3[] vertices = new Vector3[0];
		public Vector2[] uv = new Vector2[0];
		public Color[] colors = new Color[0];
		public Bounds bounds;

		public void RecalculateBounds()
		{
			Vector3 min = vertices[0];
			Vector3 max = vertices[0];
			foreach (Vector3 v in vertices)
			{
				min = new Vector3(Mathf.Min(min.x, v.x), Mathf.Min(min.y, v.y), Mathf.Min(min.z, v.z));
				max = new Vector3(Mathf.Max(max.x, v.x), Mathf.Max(max.y, v.y), Mathf.Max(max.z, v.z));
			}
			bounds.min = min;
			bounds.max = max;
		}
	}

	public class Shader : Object
	{
		public static Shader Find(string name)
		{
			// Any name yields a shader here, unlike Unity, which returns null for an unknown name.
			return new Shader { name = name };
		}
	}

	public class Material : Object
	{
		public Shader shader;
		public Texture2D mainTexture;
		public int renderQueue = 3000;
		public Color color = Color.white;

		public Material(Shader shader)
		{
			this.shader = shader;
		}
	}

	public class Texture2D : Object
	{
		public int width;
		public int height;
	}

	public class TextMesh : Component
	{
		public string text = string.Empty;
		public TextAlignment alignment;
		public float characterSize = 1;
		public Color color = Color.white;
	}

	public class Camera : Behaviour
	{
		public static Camera main;

		public float orthographicSize = 5;
		public float aspect = 16f / 9f;

		public Camera()
		{
			// Camera.main becomes the last camera built, not Unity's first enabled camera tagged
			// MainCamera.
			main = this;
		}
	}
}
