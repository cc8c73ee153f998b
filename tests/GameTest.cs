// Tests: the base of the host-driven job tests (a fresh engine, prefs file, activity and scene registry per test).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public abstract class GameTest : IDisposable
{
	protected readonly List<string> log = new List<string>();
	protected readonly GameActivity activity;
	readonly string prefs;

	protected GameTest()
	{
		Host.Reset();
		EventManager.ClearManager();
		prefs = Path.Combine(Path.GetTempPath(), "hs-" + Guid.NewGuid().ToString("N") + ".prefs");
		Host.PrefsFile = prefs;
		Host.Log = log.Add;
		activity = new GameActivity();
		Host.SetActivity(activity);
		MainMenu.hudTouched = false;
		SelectLevelScreen.selectedLevelName = null;
		Scenes.enableCheats = false;
		IABAndroid.testPaid = false;
		foreach (Type t in typeof(IABAndroid).Assembly.GetTypes())
			foreach (EventInfo e in t.GetEvents(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Static))
			{
				FieldInfo f = t.GetField(e.Name, BindingFlags.NonPublic | BindingFlags.Static);
				if (f != null)
					f.SetValue(null, null);
			}
		Scenes.RegisterAll();
	}

	// The prefs a player has after a first run of the menu (settings at their reset values).
	protected void Returning(int money = 0)
	{
		SetPref("TheGameWasInited", 1);
		SetPref("musicVolume", 5);
		SetPref("soundVolume", 5);
		SetPref("playerLevel", 1);
		SetPref("Default", 1);
		EncryptedPlayerPrefs.SetString("Suit", "Default");
		SetPref("playerMoney", money);
	}

	public void Dispose()
	{
		Host.Reset();
		File.Delete(prefs);
	}

	// Opens a scene as the editor would and lets its fade-in finish.
	protected void Open(string scene)
	{
		Scenes.Open(scene);
		Host.Wait(2f);
	}

	protected string Scene
	{
		get { return Application.loadedLevelName; }
	}

	protected IList<ShownItem> Shown()
	{
		return ScreenRecord.Items();
	}

	// The nth shown item whose texture name or text is `what`, or null.
	protected ShownItem Item(string what, int nth = 0)
	{
		return Shown().Where(i => i.name == what || i.text == what).Skip(nth).FirstOrDefault();
	}

	protected bool Shows(string what)
	{
		return Item(what) != null;
	}

	protected void TapOn(string what, int nth = 0)
	{
		ShownItem i = Item(what, nth);
		Assert.True(i != null, what + " is not shown: " + string.Join(" | ", Host.Screen()));
		Host.Tap(i.center.x, i.center.y);
	}

	// Frames until the condition holds (at most `seconds`); returns whether it did.
	protected bool WaitFor(Func<bool> condition, float seconds)
	{
		for (float t = 0; t < seconds && !condition(); t += 0.1f)
			Host.Wait(0.1f);
		return condition();
	}

	protected int Pref(string key)
	{
		return EncryptedPlayerPrefs.GetInt(key);
	}

	protected void SetPref(string key, int value)
	{
		EncryptedPlayerPrefs.SetInt(key, value);
	}

	protected bool Logged(string fragment)
	{
		return log.Any(l => l.Contains(fragment));
	}

	protected void Answer(string text)
	{
		Assert.NotNull(activity.PendingDialog);
		activity.Answer(text);
	}

	protected void NoErrors()
	{
		Assert.True(Host.Errors.Count == 0, string.Join("\n", Host.Errors));
	}
}
