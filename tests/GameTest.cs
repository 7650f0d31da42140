using System;
using System.IO;
using System.Linq;
using Example;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts from a cleared stand-in state and empty PlayerPrefs, with the printed output
/// captured, and drives the game through the example's session.
/// </summary>
public abstract class GameTest
{
	protected readonly StringWriter output = new StringWriter();

	protected GameTest()
	{
		Host.Reset();
		Console.SetOut(output);
	}

	/// <summary>Starts the game as the example does: scene 0 is loaded and started.</summary>
	protected static void StartGame()
	{
		Session.Start();
		Host.Frame(Session.FrameLength);
		Host.Frame(Session.FrameLength);
	}

	protected static void Run(params string[] commands)
	{
		foreach (string command in commands) Assert.Equal("", Session.Run(command));
	}

	/// <summary>The screen's line for the named button, toggle or text, or null when it is not shown.</summary>
	protected static string Line(string name)
	{
		return Session.Screen().Split(Environment.NewLine).FirstOrDefault(l => l.StartsWith("  " + name + ":"));
	}

	protected static T Find<T>(string name)
	{
		return Host.objects.First(g => g.name == name).GetComponent<T>();
	}

	protected static gameMaster Game
	{
		get { return GameObject.FindWithTag("gameMaster").GetComponent<gameMaster>(); }
	}

	/// <summary>Loads scene 1 for the level, as the selection does; the scene is built, not yet started.</summary>
	protected static void Load(int level)
	{
		PlayerPrefs.SetInt("level", level);
		Application.LoadLevel(1);
		Host.Frame(Session.FrameLength);
	}

	protected static int InPlay(string tag)
	{
		return Session.Shapes(tag).Length;
	}

	/// <summary>Lets the shapes tagged tag touch in rows of n until none is left.</summary>
	protected static void Clear(string tag, int n)
	{
		Run("touch " + tag + " " + n);
		for (int i = 0; i < 100 && InPlay(tag) > 0; i++) Run("wait 0.03");
		Assert.Equal(0, InPlay(tag));
	}
}
