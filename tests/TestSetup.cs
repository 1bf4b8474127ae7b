// The engine stand-in is one static scene: tests run one at a time, each from Engine.Reset, with the
// PlayerPrefs file in a folder of its own.
using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public static class TestSetup
{
	/// <summary>Starts the example's host for a cartridge and mode, with its own PlayerPrefs folder.</summary>
	public static Host Start(string cartridge, string mode, string keys = null, params string[] more)
	{
		string dir = Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N"));
		Environment.SetEnvironmentVariable("GAME_PREFS_DIR", dir);
		var args = new System.Collections.Generic.List<string> { cartridge, mode };
		if (keys != null) { args.Add("--keys"); args.Add(keys); }
		args.AddRange(more);
		return Host.Start(Options.Parse(args.ToArray()));
	}

	public static void Steps(this Host host, int frames)
	{
		for (int i = 0; i < frames; i++) host.Step();
	}
}
