// Tests: rules the level jobs rest on (score by bags, missions judged per mode) and the mends that touch the levels.
using System;
using System.Linq;
using UnityEngine;
using Xunit;

public class LevelRuleTests : LevelTest
{
	/// <summary>
	/// Creates one enemy directly from the pool while no waves run, so the test knows exactly which
	/// enemy it kills. The prefab is read from the first wave before Waves() with no arguments
	/// empties the wave array, because after that there is no element 0. The 1.5 s wait passes the
	/// one-second point where waves can still be chosen. The extra frame lets the pooled enemy
	/// initialise before it is returned.
	/// </summary>
	Enemy Spawn()
	{
		GameObject prefab = EnemyEmmiter.instance.ewaves[0].enemyPrefab;
		Waves();
		Host.Wait(1.5f);
		Enemy e = ObjectPoolManager.CreatePooled(prefab, new Vector3(40, 0, 40), Quaternion.identity).GetComponent<Enemy>();
		Host.Frame();
		return e;
	}

	[Theory]
	[InlineData(GameMode.Robbery, "10")]
	[InlineData(GameMode.Defend, "80")]
	public void AKillScoresTimesTheBagsInTheBase(GameMode mode, string score)
	{
		// Location2 keeps only wave 0, and Spawn then empties the list. One kill is the only thing
		// that can score, so the HUD text equals that single kill's score for the given mode.
		Play(mode, 2, 0);
		Kill(Spawn());
		Assert.Equal(score, Hud("score"));
		NoErrors();
	}

	[Fact]
	public void RobberyIsCompletedOnlyWithTheLevelsBagsInTheTruck()
	{
		// The level is played twice, with two bags and then three. Only the three-bag run may mark
		// Location1's Robbery as won and grant a card. The money check after the loop expects
		// three bags' worth in total across both runs.
		for (int bags = 2; bags <= 3; bags++)
		{
			Play(GameMode.Robbery, 1);
			// Keeps the player alive through the wait of up to 130 s for the Statistics scene, so
			// only the bag count decides the outcome.
			PlayerController.isImmortal = true;
			for (int i = 0; i < bags; i++)
				Base.instance.BagReturned();
			WaitScene("Statistics", 130);
			Assert.Equal(bags == 3 ? 1 : 0, Pref("Location1Robbery"));
			Assert.Equal(bags == 3 ? 1 : 0, Pref("playerHasCards"));
		}
		Assert.Equal(3 * GameCalculator.moneyForOneBag, Pref("playerMoney"));
		NoErrors();
	}

	[Fact]
	public void ALevelLeftBeforeItsStartDoesNotStartWithTheNextLevel()
	{
		// Goes through both "tap to continue" screens of the tutorial until the move hint shows,
		// then quits through the pause menu back to the map.
		Scenes.Open("Tutorial");
		Assert.True(WaitFor(() => ScreenHas("tap to continue..."), 10));
		Host.Tap(480, 320);
		Assert.True(WaitFor(() => ScreenHas("tap to continue...") && ScreenHas("I'll wait here"), 10));
		Host.Tap(480, 320);
		Assert.True(WaitFor(() => Shows("moveHint"), 5));
		TapOn("PauseButton");
		Host.Frames(3);
		TapOn("quit");
		WaitScene("Selectlevel", 5);
		Play(GameMode.Robbery);
		Host.Wait(2);
		// The start message must appear exactly once, from the tutorial. A second line would mean
		// the quit tutorial's start was carried into the Robbery level.
		Assert.Equal(1, log.Count(l => l == "EE was started"));
		NoErrors();
	}

	[Fact]
	public void GoingToTheBackgroundEndsTheFlurrySessionAndPauses()
	{
		Play(GameMode.Robbery);
		Host.Wait(2.5f);
		// Sending the host to the background must end the session at once without restarting it.
		// Within three frames it must also set the game's pause flag. Bringing it back logs a new
		// session start.
		Host.Pause(true);
		Assert.True(Logged("FlurryEndSession"));
		Assert.False(Logged("FlurryStartSession"));
		Host.Frames(3);
		Assert.True(Game.instance.pause);
		Host.Pause(false);
		Assert.True(Logged("FlurryStartSession"));
		NoErrors();
	}
}
