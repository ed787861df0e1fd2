// Stand-in for the Unity engine's services and plain components: Time, Input and KeyCode, Debug, PlayerPrefs
// (kept in a file), Application, Resources, Screen, Animator, audio, renderers (each with its own copy of its
// material), materials, sprites, particles and Camera. Nothing is drawn or heard; each keeps the state the game's
// scripts set and read.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
	public static class Time
	{
		public const float Step = 0.02f;
		public static float timeScale = 1;
		public static float time { get; private set; }
		public static float deltaTime { get; private set; }
		internal static void Advance()
		{
			// Each frame here lasts exactly Step times timeScale, so deltaTime never varies;
			// Unity's deltaTime is the measured frame time, scaled.
			deltaTime = Step * timeScale;
			time += deltaTime;
		}
		internal static void Reset()
		{
			time = deltaTime = 0;
			timeScale = 1;
		}
	}

	/// <summary>
	/// Only the keys the scripts use, numbered in declaration order, so a key's int value differs
	/// from Unity's KeyCode (Space is 1 here, 32 in Unity).
	/// </summary>
	public enum KeyCode
	{
		None, Space, Escape, A, D, I, J, K, L, S, W,
		Joystick1Button5, Joystick1Button6, Joystick1Button7, Joystick1Button8, Joystick1Button11,
		Joystick1Button15, Joystick1Button16, Joystick1Button17, Joystick1Button18, Joystick1Button19,
	}

	// The keyboard: a key pressed on one frame is down that frame and held until released.
	public static class Input
	{
		static readonly HashSet<KeyCode> held = new HashSet<KeyCode>();
		static readonly Dictionary<KeyCode, int> downAt = new Dictionary<KeyCode, int>(), upAt = new Dictionary<KeyCode, int>();
		internal static void Press(KeyCode key)
		{
			if (held.Add(key)) downAt[key] = Engine.frame + 1;
		}
		internal static void Release(KeyCode key)
		{
			if (held.Remove(key)) upAt[key] = Engine.frame + 1;
		}
		internal static void Reset() { held.Clear(); downAt.Clear(); upAt.Clear(); }
		public static bool GetKey(KeyCode key) => held.Contains(key) || GetKeyUp(key) && downAt[key] == upAt[key];
		public static bool GetKeyDown(KeyCode key) => downAt.TryGetValue(key, out var f) && f == Engine.frame;
		public static bool GetKeyUp(KeyCode key) => upAt.TryGetValue(key, out var f) && f == Engine.frame;
	}

	public static class Debug
	{
		public static readonly List<string> errors = new List<string>();
		public static void Log(object message) => Console.WriteLine(message);
		public static void LogError(object message)
		{
			errors.Add(message?.ToString());
			Console.Error.WriteLine("Error: " + message);
		}
		public static void LogException(Exception e) => LogError(e);
	}

	// Saved int values; Save writes them to the file named by UNITY_PLAYERPREFS (else playerprefs.txt in the
	// working folder), which the next start reads back.
	public static class PlayerPrefs
	{
		static Dictionary<string, int> values;
		static string Path => Environment.GetEnvironmentVariable("UNITY_PLAYERPREFS") ?? "playerprefs.txt";
		static Dictionary<string, int> Values => values ??= Load();
		static Dictionary<string, int> Load()
		{
			var loaded = new Dictionary<string, int>();
			if (File.Exists(Path))
				foreach (var line in File.ReadAllLines(Path))
				{
					int tab = line.LastIndexOf('\t');
					if (tab > 0 && int.TryParse(line.Substring(tab + 1), out var v)) loaded[line.Substring(0, tab)] = v;
				}
			return loaded;
		}
		internal static void Reload() => values = null;
		public static int GetInt(string key, int defaultValue = 0) => Values.TryGetValue(key, out var v) ? v : defaultValue;
		public static void SetInt(string key, int value) => Values[key] = value;
		/// <summary>
		/// Only Save writes the file; Unity also saves PlayerPrefs when the application quits, so
		/// values set without Save are lost here on Reload or restart.
		/// </summary>
		public static void Save() => File.WriteAllLines(Path, Values.Select(p => p.Key + "\t" + p.Value));
	}

	public static class Application
	{
		/// <summary>
		/// Fixed at false, as in a built player; Unity gives true inside the editor.
		/// </summary>
		public static bool isEditor => false;
		internal static bool quit;
		public static void OpenURL(string url) => Console.WriteLine("[Application] open URL " + url);
		/// <summary>
		/// Sets the flag Host.QuitRequested reads and prints a line; the process keeps running,
		/// where a Unity player closes.
		/// </summary>
		public static void Quit()
		{
			quit = true;
			Console.WriteLine("[Application] quit");
		}
	}

	public static class Resources
	{
		internal static readonly Dictionary<string, Object> registered = new Dictionary<string, Object>();
		/// <summary>
		/// Only paths given to Host.Register are found; Unity loads assets from the project's
		/// Resources folders.
		/// </summary>
		public static Object Load(string path) => registered.TryGetValue(path, out var o) ? o : null;
		public static Object Load(string path, Type type) => Load(path) is Object o && type.IsInstanceOfType(o) ? o : null;
		public static T Load<T>(string path) where T : Object => Load(path) as T;
	}

	public static class Screen
	{
		public static int width = 1280, height = 720;
	}

	public class RuntimeAnimatorController : Object { }

	public struct AnimatorStateInfo
	{
		internal string state;
		public float normalizedTime { get; internal set; }
		public bool IsName(string name) => state == name || state != null && state.EndsWith("." + name);
	}

	// Parameters and the state set by Play; there are no clips, so a state's normalized time counts seconds.
	public class Animator : Behaviour
	{
		readonly Dictionary<string, object> parameters = new Dictionary<string, object>();
		string state = "";
		float stateSince;
		public float speed = 1;
		public RuntimeAnimatorController runtimeAnimatorController;
		public readonly List<string> triggers = new List<string>();

		public void SetBool(string name, bool value) => parameters[name] = value;
		public void SetFloat(string name, float value) => parameters[name] = value;
		public void SetInteger(string name, int value) => parameters[name] = value;
		/// <summary>
		/// The trigger stays true and is kept in triggers; nothing consumes it, where a Unity
		/// transition resets it.
		/// </summary>
		public void SetTrigger(string name)
		{
			parameters[name] = true;
			triggers.Add(name);
		}
		public bool GetBool(string name) => parameters.TryGetValue(name, out var v) && v is bool b && b;
		public float GetFloat(string name) => parameters.TryGetValue(name, out var v) && v is float f ? f : 0;
		public int GetInteger(string name) => parameters.TryGetValue(name, out var v) && v is int i ? i : 0;
		public void Play(string stateName, int layer = -1, float normalizedTime = 0)
		{
			state = stateName;
			stateSince = Time.time - (float.IsInfinity(normalizedTime) ? 0 : normalizedTime);
		}
		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layer) =>
			new AnimatorStateInfo { state = state, normalizedTime = (Time.time - stateSince) * speed };
		public void Rebind()
		{
			parameters.Clear();
			triggers.Clear();
			state = "";
		}
	}

	public class AudioClip : Object
	{
		public float length { get; private set; }
		public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream) =>
			new AudioClip { name = name, length = (float)lengthSamples / frequency };
	}

	public static class AudioListener
	{
		public static float volume = 1;
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public bool loop, playOnAwake = true;
		public float volume = 1, spatialBlend;
		[NonSerialized] float playingUntil = -1;
		[NonSerialized] public int playCount;
		public bool isPlaying => clip != null && playingUntil >= 0 && (loop || Time.time < playingUntil);
		public void Play()
		{
			playCount++;
			playingUntil = Time.time + (clip != null ? clip.length : 0);
		}
		public void Stop() => playingUntil = -1;
	}

	public class Shader : Object
	{
		/// <summary>
		/// Every name gives a new shader; Unity returns null for one it cannot find.
		/// </summary>
		public static Shader Find(string name) => new Shader { name = name };
	}

	public class Material : Object
	{
		readonly Dictionary<string, object> properties = new Dictionary<string, object> { ["_Color"] = Color.white };
		public Shader shader;
		public Material(Shader shader) { this.shader = shader; }
		public Material(Material source) { shader = source.shader; properties = new Dictionary<string, object>(source.properties); }
		public Color color { get => GetColor("_Color"); set => SetColor("_Color", value); }
		public bool HasProperty(string name) => properties.ContainsKey(name);
		public void SetColor(string name, Color value) => properties[name] = value;
		public Color GetColor(string name) => properties.TryGetValue(name, out var v) && v is Color c ? c : Color.black;
	}

	public class Texture2D : Object
	{
		public int width, height;
		public Texture2D(int width, int height) { this.width = width; this.height = height; }
	}

	public class Sprite : Object
	{
		public Texture2D texture { get; private set; }
		public Rect rect { get; private set; }
		public float pixelsPerUnit { get; private set; }
		/// <summary>
		/// The pivot given to Create is not kept, so bounds are always centred on the origin; Unity
		/// offsets them by the pivot.
		/// </summary>
		public Bounds bounds => new Bounds(Vector3.zero, new Vector3(rect.width / pixelsPerUnit, rect.height / pixelsPerUnit, 0));
		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit = 100) =>
			new Sprite { texture = texture, rect = rect, pixelsPerUnit = pixelsPerUnit, name = texture?.name ?? "" };
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		public int sortingOrder;
		Material given;
		[NonSerialized] Material own;
		// Its own copy of the material it was given, made on first read, as Unity does.
		public Material material { get => own ??= given == null ? null : new Material(given); set { given = value; own = null; } }
		public virtual Bounds bounds => new Bounds(transform.position, Vector3.zero);
	}

	public class MeshRenderer : Renderer { }

	public class SpriteRenderer : Renderer
	{
		public Sprite sprite;
		public Color color = Color.white;
		public bool flipX;
		public override Bounds bounds
		{
			get
			{
				var size = sprite != null ? sprite.bounds.size : Vector3.zero;
				var s = transform.lossyScale;
				return new Bounds(transform.position, new Vector3(Math.Abs(size.x * s.x), Math.Abs(size.y * s.y), 0));
			}
		}
	}

	public class ParticleSystem : Component
	{
		[NonSerialized] public int playCount;
		public bool isPlaying { get; private set; }
		public void Play()
		{
			playCount++;
			isPlaying = true;
		}
		public void Stop() => isPlaying = false;
	}

	public class Camera : Behaviour
	{
		public float orthographicSize = 5;
		public static Camera main =>
			Engine.SceneObjects().Where(g => g.activeInHierarchy && g.tag == "MainCamera").Select(g => g.GetComponent<Camera>()).FirstOrDefault(c => c != null && c.enabled);
	}

	public class Canvas : Behaviour
	{
		public Camera worldCamera;
	}
}
