// Tests: the statistics and game-over screens driven through the host.
using System;
using System.Linq;
using UnityEngine;
using Xunit;

public class ResultScreenTests : GameTest
{
	// The statics and prefs a won Robbery on Location1 leaves behind: 80 of 100 XP before, 100 gained.
	void AfterRobbery()
	{
		Returning(900);
		// The stored experience already includes the gain: 80 before plus 100 gained gives 180.
		SetPref("playerExp", 180);
		SetPref("playerGotExp", 100);
		Game.gameMode = GameMode.Robbery;
		Game.isMissionComplited = true;
		Game.gainedCard = true;
		Game.playerWasDead = false;
		Game.wastutorial = false;
		// Three bags show as "x  3". The 12 kills are what the statistics screen reports as the
		// score.
		Game.moneyCollected = 3;
		RewardsController.totalKilledEnemies = 12;
		RewardsController.collectedLoots = 0;
		Level.curentLevelNumber = 1;
		SelectLevelScreen.selectedLevelName = "Location1";
		GameManager.curentScene = "Location1";
	}

	[Fact]
	public void StatisticsFillsBarAndSavesLevelUp()
	{
		AfterRobbery();
		Open("Statistics");
		Assert.True(Shows("Level Completed!") && Shows("clubs") && Shows("$900") && Shows("x  3"));
		Assert.True(Shows("L1") && Shows("80 / 100"));
		// The bar fills until the pending gain drains to 0. Here 80 + 100 passes the 100 needed,
		// giving level 2 with 80 carried toward the next 200 and one skill point.
		Assert.True(WaitFor(() => Pref("playerGotExp") == 0, 8f));
		Assert.Equal(2, Pref("playerLevel"));
		Assert.Equal(80, Pref("playerExp"));
		Assert.Equal(1, Pref("playerExpPoints"));
		Host.Frame();
		Assert.True(Shows("L2") && Shows("L3") && Shows("80 / 200"));
		Assert.True(Logged("Gree Score 10000707 12 reported"));
		NoErrors();
	}

	[Theory]
	[InlineData(GameMode.Attack, "spades")]
	[InlineData(GameMode.Survival, "hearts")]
	public void GainedCardIsTheOneTheMapShowsForTheMode(GameMode mode, string card)
	{
		AfterRobbery();
		// Overrides only the mode, so the test checks which card the map shows for that mode.
		Game.gameMode = mode;
		Open("Statistics");
		Assert.True(Shows(card));
		NoErrors();
	}

	[Fact]
	public void TapSkipsFillingThenNextGoesToLevelling()
	{
		AfterRobbery();
		Open("Statistics");
		Host.Wait(1f);
		// A tap after one second skips the filling. The level-up is saved at once while the scene
		// stays put, and the second tap goes on to Levelling.
		TapOn("next");
		Assert.Equal(2, Pref("playerLevel"));
		Assert.Equal("Statistics", Scene);
		Host.Wait(0.5f);
		TapOn("next");
		Assert.True(WaitFor(() => Scene == "Levelling", 3f));
		NoErrors();
	}

	[Fact]
	public void NextWithoutLevelUpGoesToShopAndRetryReplays()
	{
		AfterRobbery();
		// 40 before plus 50 gained stays under 100, so there is no level-up. The failed mission
		// hides the card, and next leads to the Shop.
		SetPref("playerExp", 90);
		SetPref("playerGotExp", 50);
		Game.isMissionComplited = false;
		Open("Statistics");
		Assert.True(Shows("Level Failed!") && !Shows("clubs"));
		Assert.True(WaitFor(() => Pref("playerGotExp") == 0, 8f));
		Assert.Equal(1, Pref("playerLevel"));
		TapOn("next");
		Assert.True(WaitFor(() => Scene == "Shop", 3f));
		AfterRobbery();
		Open("Statistics");
		Host.Wait(1f);
		// The centre tap skips the filling before the retry or map button is used. Retry reloads
		// the scene named in GameManager.curentScene.
		Host.Tap(480, 320);
		Host.Wait(0.5f);
		TapOn("retry");
		Assert.True(WaitFor(() => Scene == "Location1", 3f));
	}

	[Fact]
	public void StatisticsMapButtonAndEscapeGoToMap()
	{
		AfterRobbery();
		Open("Statistics");
		Host.Wait(1f);
		Host.Tap(480, 320);
		Host.Wait(0.5f);
		TapOn("map");
		Assert.True(WaitFor(() => Scene == "Selectlevel", 3f));
		AfterRobbery();
		Open("Statistics");
		Host.Key(KeyCode.Escape);
		Assert.True(WaitFor(() => Scene == "Selectlevel", 4f));
		NoErrors();
	}

	[Fact]
	public void EndlessShowsScoreOnGameOverBackgroundAndBoard()
	{
		AfterRobbery();
		Game.gameMode = GameMode.Endless;
		// Endless uses the game-over background and shows and reports its own score. The
		// experience stays at 180, so nothing drains from the gain here.
		Game.playedLevelTime = 90.5f;
		RewardsController.collectedLoots = 4;
		Open("Statistics");
		Assert.True(Shows("gameoverBackground") && !Shows("statBackground"));
		Assert.True(Shows("1086") && Shows("SCORE") && Shows("x 4") && Shows("$900"));
		Assert.True(Shows("gcbutton"));
		Assert.True(Logged("Gree Score 10000712 1086 reported"));
		EventManager.Invoke("GCBoard");
		Assert.True(Logged("Gree Dashboard Launch"));
		Assert.Equal(180, Pref("playerExp"));
		NoErrors();
	}

	[Fact]
	public void FinishedTutorialUnlocksSkillfulOnStatistics()
	{
		AfterRobbery();
		// Both flags mark a tutorial just finished. After the achievement is reported, the checker
		// must clear its flag.
		Game.wastutorial = true;
		AchievmentsChecker.tutrialisdone = true;
		Open("Statistics");
		Host.Wait(1.5f);
		Assert.True(Logged("Gree Achievement 10002033 100% reported"));
		Assert.False(AchievmentsChecker.tutrialisdone);
	}

	[Fact]
	public void GameOverShowsQuoteAndItsButtonsWork()
	{
		// Retry returns to this scene. The quote check only needs some label longer than ten
		// characters.
		GameManager.curentScene = "Location2";
		Open("GameOver");
		Assert.Contains(Shown(), i => i.kind == "label" && i.text != null && i.text.Length > 10);
		TapOn("leaders");
		Assert.True(Logged("LeaderboardsUi"));
		TapOn("quit");
		Assert.True(WaitFor(() => Scene == "Selectlevel", 3f));
		Open("GameOver");
		TapOn("retry");
		Assert.True(WaitFor(() => Scene == "Location2", 3f));
	}
}
