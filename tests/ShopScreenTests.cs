// Tests: the in-app shop, social posts and the suit carousel driven through the host.
using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

public class ShopScreenTests : GameTest
{
	[Fact]
	public void UnpaidPurchaseAddsNothing()
	{
		Returning(1200);
		Open("GetMore");
		// The formatted money text must be drawn inside the status form. Its rect corner is tested
		// against the form's rect.
		Rect money = Item("1,200").rect;
		Assert.True(Item("statusForm").rect.Contains(new Vector2(money.x, money.y)), "money drawn at " + money.x + " " + money.y);
		// Without a paid test purchase, the store reports a failure and the money stays unchanged.
		TapOn("inappCoins3000");
		Assert.True(Logged("purchaseFailedEvent: android.test.coins3000"));
		Host.Frame();
		Assert.Equal(1200, Pref("playerMoney"));
		NoErrors();
	}

	[Fact]
	public void PaidPurchasesAddCoinsAndXp()
	{
		Returning(1200);
		SetPref("playerLevel", 1);
		// The paid flag makes test purchases succeed. 1200 + 3000 gives 4200, and the screen shows
		// it with a thousands separator.
		IABAndroid.testPaid = true;
		Open("GetMore");
		TapOn("inappCoins3000");
		Assert.Equal(4200, Pref("playerMoney"));
		Assert.Contains(activity.FlurryCalls, c => c.StartsWith("FlurryLogEventWithParams purchaseMade IAP android.test.coins3000"));
		Host.Frame();
		Assert.True(Shows("4,200"));
		TapOn("inapp1000XP");
		// The bought XP drains through the level bar like earned XP and must raise the level above
		// 1.
		Assert.True(WaitFor(() => Pref("playerGotExp") == 0, 8f));
		Assert.True(Pref("playerLevel") > 1);
		NoErrors();
	}

	[Fact]
	public void EscapeGoesBackToWhereTheShopWasOpened()
	{
		Open("Selectlevel");
		// Opening the shop from the map must bring Escape back to the map.
		GameManager.InAPScreen();
		Assert.True(WaitFor(() => Scene == "GetMore", 1f));
		Host.Wait(2f);
		Host.Key(KeyCode.Escape);
		Assert.True(WaitFor(() => Scene == "Selectlevel", 3f));
		NoErrors();
	}

	[Theory]
	[InlineData("Twitter", "tweetPostedDate")]
	[InlineData("Facebook", "fbPostedDate")]
	public void SocialPostPaysOnceADay(string network, string dateKey)
	{
		Returning(100);
		Open("GetMore");
		// A confirmed post pays 500, taking 100 to 600, and stores a nonzero date. A second post
		// that day opens no dialog, logs a refusal and pays nothing.
		EventManager.Invoke(network);
		Assert.Contains(network, activity.PendingDialog);
		Answer("YES");
		Assert.Equal(600, Pref("playerMoney"));
		Assert.True(Pref(dateKey) > 0);
		EventManager.Invoke(network);
		Assert.Null(activity.PendingDialog);
		Assert.True(Logged("You may post only once a day"));
		Assert.Equal(600, Pref("playerMoney"));
		NoErrors();
	}

	[Fact]
	public void FacebookPostErrorLiftsTheScreenBlock()
	{
		Returning(100);
		Open("GetMore");
		EventManager.Invoke("Facebook");
		// Reflection clears the private static session flag after the dialog opens, so the
		// confirmed post fails. The last screen unlock must come after the last block, and no
		// money is paid.
		typeof(FacebookAndroid).GetField("sessionValid", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, false);
		Answer("YES");
		Assert.True(log.FindLastIndex(l => l.Contains("Activity UnlockScreen")) > log.FindLastIndex(l => l.Contains("Activity BlockScreen")));
		Assert.Equal(100, Pref("playerMoney"));
	}

	[Fact]
	public void SocialPostDeclinedPaysNothing()
	{
		Returning(100);
		Open("GetMore");
		EventManager.Invoke("Twitter");
		// A declined post leaves the date pref at 0, so the day's post is still unused.
		Answer("NO");
		Assert.Equal(100, Pref("playerMoney"));
		Assert.Equal(0, Pref("tweetPostedDate"));
	}

	void Suits(int money)
	{
		Returning(money);
		Open("Customize");
	}

	// Drags the carousel by one slot to the next suit and lets it snap.
	void Next()
	{
		// An 85 px rightward drag over half a second moves the carousel one slot, and the 1.5 s
		// wait lets it snap into place.
		Host.Drag(600, 300, 685, 300, 0.5f);
		Host.Wait(1.5f);
	}

	[Fact]
	public void BuyThenEquipSuit()
	{
		// The starting suit shows as equipped. The next one, Mobster, costs 3000 here, leaving
		// 2000 after the purchase, and can then be equipped.
		Suits(5000);
		Assert.True(Shows("equiped"));
		Next();
		Assert.True(Shows("buy"));
		TapOn("buy");
		Assert.Equal(1, Pref("Mobster"));
		Assert.Equal(2000, Pref("playerMoney"));
		Host.Wait(0.5f);
		Assert.True(Shows("equip"));
		TapOn("equip");
		Assert.Equal("Mobster", EncryptedPlayerPrefs.GetString("Suit"));
		Host.Frame();
		Assert.True(Shows("equiped"));
		NoErrors();
	}

	[Fact]
	public void SuitAboveMoneyIsLocked()
	{
		Suits(5000);
		Next();
		Next();
		// The second suit over shows the locked buy button at 5000 money. Tapping it neither buys
		// the suit nor takes any money.
		Assert.True(Shows("buylocked"));
		TapOn("buylocked");
		Assert.Equal(0, Pref("Agent"));
		Assert.Equal(5000, Pref("playerMoney"));
		NoErrors();
	}
}
