// Stand-in for the Unity engine: a scene load is carried out by the host's frame step, at the end of the frame.
namespace UnityEngine.SceneManagement
{
	public static class SceneManager
	{
		public static void LoadScene(string sceneName)
		{
			if (Engine.scenes.ContainsKey(sceneName))
				Engine.nextScene = sceneName;
			else if (sceneName != Engine.failedScene)
			{
				Debug.LogError("Scene '" + sceneName + "' couldn't be loaded because it has not been added to the build settings or the AssetBundle has not been loaded.");
				Engine.failedScene = sceneName;
			}
		}
	}
}
