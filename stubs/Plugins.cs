// Stand-ins for outside code the game's scripts call that is not the engine: the Android bridge
// (AndroidJavaClass, AndroidJavaObject), the touch-controls plug-in (ControlFreak2.CF2Input), Unity's ad
// service (UnityEngine.Advertisements), the base class of the map importer's objects (Tiled2Unity.TmxObject),
// and the namespaces the scripts only import (Prime31, UnityEngine.Audio, UnityEngine.Events).
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace UnityEngine
{
	// No device is here: the bridge keeps the calls' values, and startActivity prints the intent it was given.
	public class AndroidJavaObject
	{
		public readonly string className;
		internal readonly List<string> extras = new List<string>();
		internal string action;
		public AndroidJavaObject(string className, params object[] args) { this.className = className; }
		public T Call<T>(string method, params object[] args)
		{
			Call(method, args);
			return default;
		}
		public void Call(string method, params object[] args)
		{
			switch (method)
			{
				case "setAction": action = (string)args[0]; break;
				case "putExtra": extras.Add(args[0] + "=" + args[1]); break;
				case "startActivity":
					var intent = (AndroidJavaObject)args[0];
					Console.WriteLine("[Android] startActivity " + intent.action + " " + string.Join(" ", intent.extras));
					break;
			}
		}
		public T GetStatic<T>(string field) => typeof(T) == typeof(string)
			? (T)(object)(className + "." + field)
			: (T)(object)new AndroidJavaObject(className + "." + field);
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) : base(className) { }
	}
}

namespace UnityEngine.Advertisements
{
	public enum ShowResult { Failed, Skipped, Finished }

	public class ShowOptions
	{
		public Action<ShowResult> resultCallback;
	}

	// The ad service: a video is always ready, and showing it reports it watched to the end.
	public static class Advertisement
	{
		public static bool IsReady(string placementId = null) => true;
		public static void Show(string placementId = null, ShowOptions options = null)
		{
			Console.WriteLine("[Advertisement] video shown" + (placementId == null ? "" : " (" + placementId + ")"));
			options?.resultCallback?.Invoke(ShowResult.Finished);
		}
	}
}

namespace ControlFreak2
{
	// The touch controls answer for keys as the keyboard does.
	public static class CF2Input
	{
		public static bool GetKey(KeyCode key) => Input.GetKey(key);
		public static bool GetKeyDown(KeyCode key) => Input.GetKeyDown(key);
		public static bool GetKeyUp(KeyCode key) => Input.GetKeyUp(key);
	}
}

namespace Tiled2Unity
{
	public class TmxObject : MonoBehaviour { }
}

namespace Prime31 { internal class Imported { } }
namespace UnityEngine.Audio { internal class Imported { } }
namespace UnityEngine.Events { internal class Imported { } }
