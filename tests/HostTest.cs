using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each test starts from an empty engine and prefs, and plays through the example's level and commands.</summary>
public abstract class HostTest
{
	readonly StringWriter output = new StringWriter();

	protected HostTest()
	{
		Engine.Reset();
		Console.SetOut(output);
	}

	protected static Player Ball => Player.main;
	protected static Vector2 Velocity => Ball.rigidbody2D.velocity;

	/// <summary>Runs the commands and returns what they printed.</summary>
	protected string Run(params string[] lines)
	{
		output.GetStringBuilder().Clear();
		foreach (string line in lines)
			Program.Run(line);
		return output.ToString();
	}

	/// <summary>Level game with the first seed whose opening sections, all started, keep an object of that name.</summary>
	protected void Game(string keep = null, Action prefs = null)
	{
		for (int seed = 1; seed < 1000; seed++)
		{
			Engine.Reset();
			prefs?.Invoke();
			Levels.Start("game", false, seed);
			Run("frames 5");
			if (keep == null || Active(keep) != null)
				return;
		}
		Assert.Fail("no seed keeps " + keep);
	}

	protected static GameObject Active(string name) => Engine.Scene.FirstOrDefault(o => o.name == name && o.activeInHierarchy);

	protected static Draw Drawn(string textOrTexture) => Engine.draws.Find(d => d.text == textOrTexture);
}
