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

	protected static void Run(params string[] commands)
	{
		foreach (string command in commands) Assert.Equal("", Session.Run(command));
	}

	protected static T Find<T>(string name)
	{
		return Host.objects.First(g => g.name == name).GetComponent<T>();
	}
}
