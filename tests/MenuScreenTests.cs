// Tests: boot, splash and the main menu driven through the host.
using System;
using System.IO;
using System.Runtime.CompilerServices;
using UnityEngine;
using Xunit;

public class MenuScreenTests : GameTest
{
	[Fact]
	public void BootFadesSplashLogosThenMenuWithMusic()
	{
		// Boot hands over to the splash within two frames and starts the session. The first logo
		// shows alone, then the second replaces it, and then the main menu plays its music. Going
		// to the background at the end must close the session.
		Host.LoadScene(Scenes.Boot);
		Host.Frames(2);
		Assert.Equal("SplashScreen", Scene);
		Assert.Contains(activity.FlurryCalls, c => c.StartsWith("FlurryStartSession"));
		Host.Wait(1f);
		Assert.True(Shows("Logo1") && !Shows("Logo2"));
		Assert.True(WaitFor(() => Shows("Logo2") && !Shows("Logo1"), 6f));
		Assert.True(WaitFor(() => Scene == "MainMenu", 6f));
		Assert.True(WaitFor(() => Logged("play menuMusic"), 1f));
		Host.Wait(1.5f);
		Assert.True(Shows("newgame"));
		Host.Pause(true);
		Assert.Contains(activity.FlurryCalls, c => c.StartsWith("FlurryEndSession"));
		NoErrors();
	}

	/// <summary>
	/// CallerFilePath gives the full path of this source file at compile time. The two
	/// GetDirectoryName calls climb out of the tests folder, so the script is found in the sibling
	/// host folder.
	/// </summary>
	static string Example([CallerFilePath] string here = "")
	{
		return Path.Combine(Path.GetDirectoryName(Path.GetDirectoryName(here)), "host", "example.txt");
	}

	[Fact]
	public void ExampleScriptReachesTheLevel()
	{
		// Runs the script through the program's own entry point against the host's prefs file.
		// Exit code 0 and landing in Location1 in Robbery mean the script was followed to the
		// level.
		Assert.Equal(0, Program.Main(new string[] { "--prefs", Host.PrefsFile, Example() }));
		Assert.Equal("Location1", Scene);
		Assert.Equal(GameMode.Robbery, Game.gameMode);
	}

	[Fact]
	public void StartOnNewGameOpensTutorial()
	{
		Open("MainMenu");
		TapOn("newgame");
		Assert.True(WaitFor(() => Scene == "Tutorial", 5f));
	}

	[Fact]
	public void StartAfterInitOpensMap()
	{
		Returning();
		Open("MainMenu");
		TapOn("resume");
		Assert.True(WaitFor(() => Scene == "Selectlevel", 5f));
		NoErrors();
	}

	[Fact]
	public void OptionsSetVolumesAndSlideBack()
	{
		Returning();
		Open("MainMenu");
		// Remembers where the start button sits, using whichever of newgame or resume shows. The
		// end of the test checks that the menu slides back to that place.
		Rect start = Item("newgame") == null ? Item("resume").rect : Item("newgame").rect;
		TapOn("options");
		Host.Wait(1f);
		// Index 0 is the music row. Two steps down leave the pref at 3, which sets the music
		// volume to 0.6. Each step is a fifth of full volume, so 4 gives 0.8 on the sound row.
		TapOn("minus", 0);
		TapOn("minus", 0);
		Assert.Equal(3, Pref("musicVolume"));
		Assert.Equal(0.6f, SoundManger.instance.musicVolume, 3);
		Assert.Equal(0.6f, SoundManger.instance.musicSource.volume, 3);
		Assert.True(Shows("volume3"));
		TapOn("minus", 1);
		Assert.Equal(4, Pref("soundVolume"));
		Assert.Equal(0.8f, SoundManger.instance.fxVolume, 3);
		TapOn("backToMenu");
		Host.Wait(1f);
		// The resume button's y must match the remembered start, so closing options slides the
		// menu fully back.
		Assert.Equal(start.y, Item("resume").rect.y);
		NoErrors();
	}

	[Fact]
	public void VolumeStepsStayWithinZeroToFive()
	{
		Returning();
		Open("MainMenu");
		TapOn("options");
		Host.Wait(1f);
		// Plus at the top still leaves 5. Seven steps down on sound must stop at 0, with the
		// effects volume at 0, rather than going negative.
		TapOn("plus", 0);
		Assert.Equal(5, Pref("musicVolume"));
		for (int i = 0; i < 7; i++)
			TapOn("minus", 1);
		Assert.Equal(0, Pref("soundVolume"));
		Assert.True(Shows("volume0") && Shows("volume5"));
		Assert.Equal(0f, SoundManger.instance.fxVolume);
	}

	[Fact]
	public void ResetAsksAndOnlyYesResets()
	{
		// Starts with 700 money and saved progress. Answering NO keeps everything. YES clears the
		// money, level, mode wins and post date, and sets the suit back to Default. After one
		// frame the menu offers newgame in place of resume.
		Returning(700);
		SetPref("playerLevel", 3);
		SetPref("Location1Robbery", 1);
		SetPref("tweetPostedDate", 20261213);
		Open("MainMenu");
		TapOn("resetgame");
		Assert.Contains("Reset Game", activity.PendingDialog);
		Answer("NO");
		Assert.Equal(700, Pref("playerMoney"));
		Host.Wait(0.5f);
		TapOn("resetgame");
		Answer("YES");
		Assert.Equal(0, Pref("playerMoney"));
		Assert.Equal(1, Pref("playerLevel"));
		Assert.Equal(0, Pref("Location1Robbery"));
		Assert.Equal(0, Pref("Holy"));
		Assert.Equal(0, Pref("tweetPostedDate"));
		Assert.Equal("Default", EncryptedPlayerPrefs.GetString("Suit"));
		Host.Frame();
		Assert.True(Shows("newgame") && !Shows("resume"));
		NoErrors();
	}

	[Fact]
	public void EscapeAsksThenYesQuits()
	{
		Returning();
		Open("MainMenu");
		// Escape opens a confirm dialog. A quit is requested only after YES, never after NO.
		Host.Key(KeyCode.Escape);
		Answer("NO");
		Assert.False(Host.QuitRequested);
		Host.Key(KeyCode.Escape);
		Answer("YES");
		Assert.True(Host.QuitRequested);
		NoErrors();
	}

	[Fact]
	public void CheatButtonsWhenEnabled()
	{
		Returning();
		SetPref("unlockLevels", 0);
		// Cheat buttons show only with this flag set. Two level-ups take the level from 1 to 3,
		// and one level-down brings it back to 2.
		Scenes.enableCheats = true;
		Open("MainMenu");
		TapOn("UNLOCK LEVELS");
		TapOn("MONEY $100500");
		TapOn("ADD XP 1000");
		TapOn("plus Level");
		TapOn("plus Level");
		Assert.Equal(1, Pref("unlockLevels"));
		Assert.Equal(100500, Pref("playerMoney"));
		Assert.Equal(1000, Pref("playerExp"));
		Assert.Equal(3, Pref("playerLevel"));
		TapOn("minus Level");
		Assert.Equal(2, Pref("playerLevel"));
		NoErrors();
	}

	[Fact]
	public void CheatsHiddenByDefault()
	{
		Open("MainMenu");
		Assert.False(Shows("MONEY $100500"));
	}

	[Fact]
	public void MenuLogsIntoGree()
	{
		// Clears the login flag so that opening the menu must log in again and set it up afresh.
		MainMenu.greeLoggedIn = false;
		Open("MainMenu");
		Assert.True(MainMenu.greeLoggedIn);
		Assert.True(Logged("achievements was inited"));
		Assert.True(Logged("C# onLogin user="));
		NoErrors();
	}

	[Theory]
	[InlineData("yes", 1, true)]
	[InlineData("never", 1, false)]
	[InlineData("no", 0, false)]
	public void RatingAskedAtFiveCards(string answer, int dontRate, bool store)
	{
		Returning();
		SetPref("playerHasCards", 5);
		Open("MainMenu");
		Assert.True(WaitFor(() => activity.PendingDialog != null, 2f));
		Answer(answer);
		Host.Wait(1.5f);
		Assert.Equal(dontRate, Pref("dontRate"));
		Assert.Equal(store, Logged("itunes.apple.com"));
		NoErrors();
	}

	[Fact]
	public void RatingAskedOncePerCardCount()
	{
		Returning();
		SetPref("playerHasCards", 5);
		// A rateAskedAt equal to the current card count means the prompt was already shown at this
		// count, so no dialog opens.
		SetPref("rateAskedAt", 5);
		Open("MainMenu");
		Host.Wait(2f);
		Assert.Null(activity.PendingDialog);
	}
}
