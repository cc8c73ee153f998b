// Tests: the base of the level tests (opens a level as the map would, finds and drives its pieces).
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public abstract class LevelTest : GameTest
{
	protected readonly List<int> attacks = new List<int>();

	protected LevelTest()
	{
		Game.gameFreezed = false;
		AchievmentsChecker.tutrialisdone = false;
	}

	// Opens the level; before "GameStarted" (1 s after the start) the waves can be chosen: none, or some with no pause before.
	protected void Play(GameMode mode, int location = 1, params int[] waves)
	{
		Scenes.OpenLevel("Location" + location, mode, location);
		Waves(waves);
		EventManager.AddListener("PlayerAttacked", d => attacks.Add((int)d));
	}

	protected void Waves(params int[] waves)
	{
		EnemyEmmiter e = EnemyEmmiter.instance;
		e.ewaves = waves.Select(i => e.ewaves[i]).ToArray();
		foreach (EnemyWave w in e.ewaves)
			w.pauseBeforEmmit = 0;
	}

	protected static List<T> All<T>() where T : Component
	{
		return UnityEngine.Object.FindObjectsOfType(typeof(T)).Cast<T>().ToList();
	}

	protected static List<Enemy> Alive()
	{
		return All<Enemy>().Where(e => e.enabled && !e.isImmortal).ToList();
	}

	protected Enemy WaitEnemy(int type, float seconds = 10)
	{
		Assert.True(WaitFor(() => Alive().Any(e => e.type == type && e.inited), seconds), "no enemy of type " + type);
		return Alive().First(e => e.type == type && e.inited);
	}

	protected static void Kill(Enemy e)
	{
		e.Damage(new BulletParams { damage = 100000, from = e.transform.forward });
	}

	protected static bool ScreenHas(string fragment)
	{
		return Scenes.Screen().Any(l => l.Contains(fragment));
	}

	protected static string Hud(string part)
	{
		string line = Scenes.Screen().First(l => l.StartsWith("hud "));
		string s = line.Split(',').Select(p => p.Trim()).First(p => p.Contains(part + " "));
		int q = s.IndexOf('"');
		return q < 0 ? "hidden" : s.Substring(q + 1, s.Length - q - 2);
	}

	protected void WaitScene(string scene, float seconds)
	{
		Assert.True(WaitFor(() => Scene == scene, seconds), "still in " + Scene + ": " + string.Join(" | ", Scenes.Screen()));
	}
}
