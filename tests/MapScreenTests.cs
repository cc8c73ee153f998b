// Tests: the level map and its mode cards driven through the host.
using System;
using System.Linq;
using UnityEngine;
using Xunit;

public class MapScreenTests : GameTest
{
	/// <summary>
	/// Marks the game as already set up and turns off the unlock-all pref, so locations open only
	/// through the cards earned.
	/// </summary>
	void Locked()
	{
		SetPref("TheGameWasInited", 1);
		SetPref("unlockLevels", 0);
	}

	[Fact]
	public void OpenLocationShowsModeCards()
	{
		Open("Selectlevel");
		TapOn("Location3");
		Host.Frame();
		// An open location shows five mode cards face down, plus the map button that closes them.
		Assert.Equal(5, Shown().Count(i => i.name == "cardback"));
		Assert.True(Shows("Robbery") && Shows("Endless") && Shows("mapbutton"));
		Assert.Equal(3, Level.curentLevelNumber);
		Assert.Equal("Location3", SelectLevelScreen.selectedLevelName);
		NoErrors();
	}

	[Fact]
	public void LockedLocationPlaysWrongClickAndShowsNoCards()
	{
		Locked();
		Open("Selectlevel");
		Assert.True(Shows("Location1") && Shows("Location2Locked"));
		// A locked location only plays the wrong-click sound. No cards appear and it stays locked.
		TapOn("Location2Locked");
		Host.Frame();
		Assert.True(Logged("oneshot wrongClick"));
		Assert.False(Shows("cardback"));
		Assert.True(Shows("Location2Locked"));
		NoErrors();
	}

	[Fact]
	public void LocationsOpenByCardsEarned()
	{
		Locked();
		// One location worth two cards gives a card count of 2 on the map, shown as "x 2". That
		// count opens Location2 but not Location3.
		SetPref("Location1", 2);
		Open("Selectlevel");
		Assert.Equal(2, Pref("playerHasCards"));
		Assert.True(Shows("Location2") && Shows("Location3Locked"));
		Assert.True(Shows("cards2"));
		Assert.True(Shows("x 2"));
	}

	[Fact]
	public void ShopIconOpensShop()
	{
		Open("Selectlevel");
		TapOn("shop");
		Assert.True(WaitFor(() => Scene == "Shop", 3f));
		NoErrors();
	}

	[Fact]
	public void EscapeAndExitButtonGoBackToMenu()
	{
		Open("Selectlevel");
		Host.Key(KeyCode.Escape);
		Assert.True(WaitFor(() => Scene == "MainMenu", 4f));
		Open("Selectlevel");
		TapOn("exit");
		Assert.True(WaitFor(() => Scene == "MainMenu", 3f));
		NoErrors();
	}

	[Theory]
	[InlineData(0, GameMode.Robbery)]
	[InlineData(3, GameMode.Survival)]
	public void ModeCardStartsLevel(int card, GameMode mode)
	{
		// Sets the mode to Walk first, so that the mode assertion proves the card tap changed it.
		Game.gameMode = GameMode.Walk;
		Open("Selectlevel");
		TapOn("Location2");
		Host.Frame();
		// The index picks the nth shown item named cardback. Card 0 starts Robbery and card 3
		// starts Survival, and the level loads with its location number.
		TapOn("cardback", card);
		Assert.Equal(mode, Game.gameMode);
		Assert.True(WaitFor(() => Scene == "Location2", 5f));
		Assert.Equal(2, Level.curentLevelNumber);
	}

	[Fact]
	public void MapButtonHidesCards()
	{
		Open("Selectlevel");
		TapOn("Location1");
		Host.Frame();
		TapOn("mapbutton");
		Host.Wait(0.5f);
		Assert.False(Shows("cardback"));
		Assert.True(Shows("Location1"));
		NoErrors();
	}

	[Fact]
	public void EndlessOnlyAfterAllFourModes()
	{
		Game.gameMode = GameMode.Walk;
		Open("Selectlevel");
		TapOn("Location1");
		Host.Frame();
		// Card 4 is Endless. Before all four other modes are won, it only plays the wrong-click
		// sound and leaves both the mode and the scene unchanged.
		TapOn("cardback", 4);
		Host.Wait(2f);
		Assert.True(Logged("oneshot wrongClick"));
		Assert.Equal(GameMode.Walk, Game.gameMode);
		Assert.Equal("Selectlevel", Scene);
		// Marks every mode as won on Location1. The reopened location then shows the won cards
		// face up in place of card backs, and the "jocker" card starts Endless.
		foreach (string m in new string[] { "Robbery", "Defend", "Attack", "Survival" })
			SetPref("Location1" + m, 1);
		Open("Selectlevel");
		TapOn("Location1");
		Host.Frame();
		Assert.True(Shows("clubs") && Shows("hearts") && !Shows("cardback"));
		TapOn("jocker");
		Assert.Equal(GameMode.Endless, Game.gameMode);
		Assert.True(WaitFor(() => Scene == "Location1", 5f));
	}

	[Fact]
	public void AllLocationsOpenUnlocksAchievement()
	{
		Open("Selectlevel");
		// Gives the map 1.5 s to report the achievement to the log.
		Host.Wait(1.5f);
		Assert.True(Logged("Gree Achievement 10002036 100% reported"));
		NoErrors();
	}
}
