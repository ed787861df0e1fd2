// Stand-in for the Unity engine's scene manager: the build list is "Main Scene" then "level1" to "level20";
// LoadScene takes effect at the end of the frame, destroying the old scene's objects and raising sceneLoaded,
// where the host builds the new scene's objects.
using System;
using System.Linq;

namespace UnityEngine.SceneManagement
{
	public enum LoadSceneMode { Single, Additive }

	public struct Scene
	{
		public string name { get; internal set; }
		public int buildIndex { get; internal set; }
	}

	public static class SceneManager
	{
		internal static readonly string[] buildList = new[] { "Main Scene" }.Concat(Enumerable.Range(1, 20).Select(i => "level" + i)).ToArray();
		static Scene active = new Scene { name = "", buildIndex = -1 };
		static int? pending;

		public static event Action<Scene, LoadSceneMode> sceneLoaded;

		public static Scene GetActiveScene() => active;
		public static void LoadScene(int buildIndex)
		{
			if (buildIndex < 0 || buildIndex >= buildList.Length) Debug.LogError("Scene with build index " + buildIndex + " couldn't be loaded.");
			else pending = buildIndex;
		}
		public static void LoadScene(string sceneName)
		{
			int index = Array.IndexOf(buildList, sceneName);
			if (index < 0) Debug.LogError("Scene '" + sceneName + "' couldn't be loaded because it has not been added to the build settings.");
			else pending = index;
		}

		internal static void Reset()
		{
			pending = null;
			active = new Scene { name = "", buildIndex = -1 };
			sceneLoaded = null;
		}

		internal static void LoadPending()
		{
			if (pending == null) return;
			int index = pending.Value;
			pending = null;
			Engine.UnloadScene();
			active = new Scene { name = buildList[index], buildIndex = index };
			Engine.BeginBuild();
			try { sceneLoaded?.Invoke(active, LoadSceneMode.Single); }
			finally { Engine.EndBuild(); }
		}
	}
}
