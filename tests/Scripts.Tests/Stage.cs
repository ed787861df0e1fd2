using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test starts on a fresh stand-in engine with its own empty save file, and builds its scenes with the
// example host's scene code.
public abstract class Stage : IDisposable
{
	static readonly TextWriter console = Console.Out;

	protected Stage()
	{
		Console.SetOut(console);
		Environment.SetEnvironmentVariable("UNITY_PLAYERPREFS", Path.Combine(Path.GetTempPath(), "prefs-" + Guid.NewGuid() + ".txt"));
		Host.Reset();
		Library.Myheart = 3;
		Library.SavePosition = Vector3.zero;
		Scenes.Install();
	}

	// Loads a scene as the player program does and runs its first frame.
	protected static void Load(string scene)
	{
		Host.LoadScene(scene);
		Host.Frames();
	}

	protected static GameObject Find(string name) => Scenes.Find(name);

	public void Dispose() => File.Delete(Environment.GetEnvironmentVariable("UNITY_PLAYERPREFS"));
}
