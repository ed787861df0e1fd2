// Host side of the Unity stand-in, not Unity's API: what the Unity player does around the scripts. Used only by
// the example host and the tests: run frames, press keys, keep prefabs out of the scene, register what
// Resources.Load finds, build objects that wake together as a scene's do, and reset everything.
using System;
using System.Linq;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
	public static class Host
	{
		public static void Reset()
		{
			Engine.Reset();
			Physics2D.Reset();
			Time.Reset();
			Input.Reset();
			SceneManager.Reset();
			Resources.registered.Clear();
			PlayerPrefs.Reload();
			AudioListener.volume = 1;
			Application.quit = false;
			Debug.errors.Clear();
		}

		public static bool QuitRequested => Application.quit;

		public static void Frames(int count = 1)
		{
			for (int i = 0; i < count; i++) Engine.Frame();
		}

		// Runs as many frames as the seconds take at the current time scale (at least one).
		public static void Run(float seconds)
		{
			float step = Time.Step * (Time.timeScale > 0 ? Time.timeScale : 1);
			Frames(Math.Max(1, (int)Math.Round(seconds / step)));
		}

		public static void Press(KeyCode key) => Input.Press(key);
		public static void Release(KeyCode key) => Input.Release(key);
		public static void Hold(KeyCode key, float seconds)
		{
			Press(key);
			Run(seconds);
			Release(key);
			Frames();
		}
		public static void Tap(KeyCode key) => Hold(key, Time.Step);

		// Keeps the object and its children out of the scene: no life cycle, not found, a template for Instantiate.
		public static T Prefab<T>(T obj) where T : Object
		{
			Engine.MarkPrefab(obj is GameObject g ? g : ((Component)(Object)obj).gameObject, true);
			return obj;
		}

		public static void Register(string path, Object obj) => Resources.registered[path] = obj;

		// Objects made inside wake (Awake, OnEnable) together at the end, after their fields are set.
		public static void Build(Action build)
		{
			Engine.BeginBuild();
			try { build(); }
			finally { Engine.EndBuild(); }
		}

		public static void LoadScene(string name)
		{
			SceneManager.LoadScene(name);
			SceneManager.LoadPending();
		}

		// The scene's objects of that name, inactive ones too.
		public static GameObject[] FindAll(string name) => Engine.SceneObjects().Where(g => g.name == name).ToArray();

		public static bool Send(GameObject target, string method, object arg = null) =>
			Engine.Send(target, method, arg, SendMessageOptions.DontRequireReceiver);
	}
}
