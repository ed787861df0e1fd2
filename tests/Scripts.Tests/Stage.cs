using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test starts on a fresh stand-in engine with its own empty save file.
public abstract class Stage : IDisposable
{
	protected Stage()
	{
		Environment.SetEnvironmentVariable("UNITY_PLAYERPREFS", Path.Combine(Path.GetTempPath(), "prefs-" + Guid.NewGuid() + ".txt"));
		Host.Reset();
		Library.Myheart = 3;
		Library.SavePosition = Vector3.zero;
	}

	public void Dispose() => File.Delete(Environment.GetEnvironmentVariable("UNITY_PLAYERPREFS"));
}
