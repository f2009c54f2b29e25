// Stand-in for the Unity engine: UnityEngine.Object.
namespace UnityEngine
{
	public class Object
	{
		internal bool destroyed;
		internal bool doomed;

		public virtual string name { get; set; }

		public static implicit operator bool(Object o)
		{
			return o != null && !o.destroyed;
		}

		/// <summary>
		/// worldPositionStays is ignored and children are not cloned, unlike Unity.
		/// </summary>
		public static GameObject Instantiate(GameObject original, Transform parent, bool worldPositionStays)
		{
			GameObject clone = new GameObject(original.name + "(Clone)");
			clone.layer = original.layer;
			clone.transform.localPosition = original.transform.localPosition;
			clone.transform.localScale = original.transform.localScale;
			clone.transform.parent = parent;
			foreach (Component c in original.components)
				if (!(c is Transform))
					clone.Attach((Component)c.MemberwiseClone());
			return clone;
		}

		public static void Destroy(Object o)
		{
			o.doomed = true;
		}
	}
}
