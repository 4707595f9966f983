using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test starts the program anew, with its own saved player.
public abstract class Scene
{
	protected Scene()
	{
		Engine.Restart();
		PlayerPrefs.path = Path.GetTempFileName();
	}

	protected static void Play(float seconds, float deltaTime = 0.5f)
	{
		for (float played = 0; played < seconds; played += deltaTime)
			Engine.Frame(deltaTime);
	}

	// What the action writes, a line a log or a sound
	protected static string Output(Action action)
	{
		TextWriter console = Console.Out;
		StringWriter output = new StringWriter();
		Console.SetOut(output);
		try { action(); }
		finally { Console.SetOut(console); }
		return output.ToString();
	}
}
