// What the level managers do, for both of them, driven as the engine drives them, through the example's Scene.
using System;
using System.IO;
using UnityEngine;
using Xunit;

// The managers' counters and the prefs file are shared state.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class GameManagerTests
{
	private StringWriter screen = new StringWriter();

	/// <summary>
	/// xUnit builds a new instance for each test, so every test starts with no prefs file.
	/// </summary>
	public GameManagerTests()
	{
		File.Delete(PlayerPrefs.FileName);
		// Captures the ad line and the HUD labels, which both go to the console.
		Console.SetOut(screen);
	}

	private string[] Drawn(Scene scene)
	{
		// Clears earlier output so that only this OnGUI's labels are returned.
		screen.GetStringBuilder().Clear();
		scene.OnGUI();
		return screen.ToString().Split(Environment.NewLine, StringSplitOptions.RemoveEmptyEntries);
	}

	// Steps until a scene is loaded; returns the steps taken.
	private int PlayOut(Scene scene)
	{
		var steps = 0;
		// 5000 steps is 100 s at 50 steps a second, so a manager that never loads a scene makes
		// this return 5000 instead of hanging.
		while (!scene.Loaded && steps < 5000)
		{
			scene.FixedUpdate();
			steps++;
		}
		return steps;
	}

	[Theory]
	[InlineData("2", "(550, 1, 388)", "(555, 3, 430)")]
	[InlineData("3", "(580, 1, 430)", "(563, 3, 430)")]
	public void LevelStartSetsUpTheSavedLevelsRow(string mode, string spawnerAt, string playerAt)
	{
		var scene = new Scene(mode);
		// Saved before Start, which reads it; the hunt before Start still shows TARGET (0/6), so
		// Start resets the count.
		PlayerPrefs.SetInt(scene.LevelKey, 6);
		scene.Hunt();

		scene.Start();

		Assert.Equal(spawnerAt, scene.Spawner.transform.position.ToString());
		Assert.Equal(playerAt, scene.Player.transform.position.ToString());
		Assert.Equal(5, scene.EnemyIdleTime);
		Assert.Equal(3.85f, scene.EnemySpeed);
		Assert.Equal(new[] { "LEVEL 6", "REMAINED 50", "TARGET (0/6)" }, Drawn(scene));
	}

	[Theory]
	[InlineData("2")]
	[InlineData("3")]
	public void WinSavesTheNextLevelOneSecondLater(string mode)
	{
		var scene = new Scene(mode);
		PlayerPrefs.SetInt("High Score", 5);
		// With the saved high score of 5, this score of 3 should be saved as 8 on the win.
		scene.Set("currentScore", 3);
		scene.Start();
		scene.Hunt();

		// 49 steps, or 0.98 s: the win's delay hasn't passed yet, and no level is saved, so the
		// default of 1 is read.
		for (var step = 1; step < Scene.StepsPerSecond; step++)
		{
			scene.FixedUpdate();
		}
		Assert.False(scene.Loaded);
		Assert.Equal(1, PlayerPrefs.GetInt(scene.LevelKey, 1));

		// One or two more steps reach the one-second mark.
		Assert.InRange(PlayOut(scene), 1, 2);
		// Unity loads the scene at the frame's end, after the frame's other physics steps.
		scene.FixedUpdate();
		Assert.Equal("winlevel", Application.loadedLevelName);
		Assert.Equal(2, PlayerPrefs.GetInt(scene.LevelKey, 1));
		Assert.Equal(8, PlayerPrefs.GetInt("High Score", -1));
		Assert.Equal("[interstitial ad]" + Environment.NewLine, screen.ToString());
	}

	[Theory]
	[InlineData("2")]
	[InlineData("3")]
	public void GameOverComesOneSecondAfterTheTimeRunsOutAndKeepsTheLevel(string mode)
	{
		var scene = new Scene(mode);
		PlayerPrefs.SetInt(scene.LevelKey, 4);
		scene.Start();
		scene.Hunt();

		// 60 s of level time plus the 1 s delay is 3050 steps, with one step of slack either way.
		Assert.InRange(PlayOut(scene), 61 * Scene.StepsPerSecond - 1, 61 * Scene.StepsPerSecond + 1);
		scene.FixedUpdate();
		Assert.Equal("gameover", Application.loadedLevelName);
		Assert.Equal(4, PlayerPrefs.GetInt(scene.LevelKey, 1));
		Assert.Equal("[interstitial ad]" + Environment.NewLine, screen.ToString());
	}

	[Theory]
	[InlineData("2")]
	[InlineData("3")]
	public void HudDrawsLevelTimeAndTargetInTheLevelsSkin(string mode)
	{
		var scene = new Scene(mode);
		var skin = new GUISkin();
		scene.Set("skin", skin);
		PlayerPrefs.SetInt(scene.LevelKey, 2);
		scene.Start();
		scene.Hunt();
		// 170 steps is 3.4 s, so the timer shows 60 − 3 = 57.
		for (var step = 0; step < 3 * Scene.StepsPerSecond + 20; step++)
		{
			scene.FixedUpdate();
		}

		Assert.Equal(new[] { "LEVEL 2", "REMAINED 57", "TARGET (1/2)" }, Drawn(scene));
		Assert.Same(skin, GUI.skin);
		Assert.Equal(30, skin.label.fontSize);
		Assert.Equal(Color.blue, skin.label.normal.textColor);
	}

	/// <summary>
	/// A stored 0 plays as level 1 with target 1, and a stored 25 keeps its number on screen but
	/// uses a target of 15.
	/// </summary>
	[Theory]
	[InlineData("2", 0, "LEVEL 1", "TARGET (0/1)")]
	[InlineData("3", 0, "LEVEL 1", "TARGET (0/1)")]
	[InlineData("2", 25, "LEVEL 25", "TARGET (0/15)")]
	[InlineData("3", 25, "LEVEL 25", "TARGET (0/15)")]
	public void StoredLevelOutsideTheTablePlaysItsNearestRow(string mode, int stored, string level, string target)
	{
		var scene = new Scene(mode);
		PlayerPrefs.SetInt(scene.LevelKey, stored);
		scene.Start();

		Assert.Equal(new[] { level, "REMAINED 60", target }, Drawn(scene));
	}
}
