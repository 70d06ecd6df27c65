// Plays one level as Unity would: dotnet run --project example -- <2|3> [second ...]
// 2 or 3 picks GameManager2 or GameManager3; at each second given, one enemy is hunted.
using System;
using System.Linq;
using UnityEngine;

public static class Program
{
	public static int Main(string[] args)
	{
		if (args.Length == 0 || (args[0] != "2" && args[0] != "3"))
		{
			Console.WriteLine("usage: dotnet run --project example -- <2|3> [second ...]");
			return 1;
		}
		// Turns each hunt time into a fixed-step number, for example "1.5" × 50 = 75; a time that
		// doesn't parse as a number throws here.
		var hunts = args.Skip(1).Select(second => (int)Math.Round(float.Parse(second) * Scene.StepsPerSecond)).ToList();

		var scene = new Scene(args[0]);
		scene.Start();
		Console.WriteLine($"GameManager{args[0]}: level {scene.Level}, Spawner at {scene.Spawner.transform.position}, Player at {scene.Player.transform.position}, enemy idle time {scene.EnemyIdleTime}, enemy speed {scene.EnemySpeed}");
		Console.WriteLine("0 s:");
		scene.OnGUI();
		// There's no step cap: the loop ends only when the manager loads a scene other than
		// "game".
		for (var step = 1; !scene.Loaded; step++)
		{
			// A second listed twice hunts twice, and each hunt lands before that step's
			// FixedUpdate.
			foreach (var hunt in hunts.Where(hunt => hunt == step))
			{
				Console.WriteLine($"{(float)step / Scene.StepsPerSecond} s: an enemy is hunted");
				scene.Hunt();
			}
			scene.FixedUpdate();
			// Prints the HUD once per whole second, and not after a scene has loaded.
			if (!scene.Loaded && step % Scene.StepsPerSecond == 0)
			{
				Console.WriteLine($"{step / Scene.StepsPerSecond} s:");
				scene.OnGUI();
			}
		}
		Console.WriteLine($"scene loaded: {Application.loadedLevelName}");
		// Shows 1 when no level is saved under the key.
		Console.WriteLine($"saved level: {PlayerPrefs.GetInt(scene.LevelKey, 1)}");
		return 0;
	}
}
