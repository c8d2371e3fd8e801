using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each test starts the game afresh at StartSurface, through the example's scenes.</summary>
public abstract class GameTest
{
	readonly StringWriter log = new StringWriter();

	protected GameTest()
	{
		PlayerPrefs.DeleteAll();
		GameData.isDebugVersioin = false;
		GameData.isPC = true;
		GameData.isOnSound = true;
		Console.SetOut(log);
		Play.Start();
	}

	protected string[] Lines => log.ToString().Split('\n');

	protected static void Do(params string[] commands)
	{
		foreach (var command in commands) Play.Do(command);
	}

	protected static GameObject Find(string name) => Play.Find(name);
	protected static T Get<T>(string name) => Play.Find(name).GetComponent<T>();

	/// <summary>Runs frames until the condition holds, 300 at most.</summary>
	protected static bool Until(Func<bool> condition)
	{
		for (int i = 0; i < 300 && !condition(); i++) Engine.Step();
		return condition();
	}

	protected static void ToChooser() => Do("click Play", "frames 5");

	/// <summary>Loads level n through Airport, as a level button does, up to the truck's second frame.</summary>
	protected static void ToLevel(int n)
	{
		GameData.currentLevel = n;
		Application.LoadLevel("Airport");
		Do("frames 6");
	}
}
