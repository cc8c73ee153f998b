// Tests: the rules of EventManager, EncryptedPlayerPrefs and ObjectPoolManager that every job rests on.
using System.Collections.Generic;
using UnityEngine;
using Xunit;

/// <summary>
/// Each test runs on GameTest's reset host and temporary prefs file. The listener methods record
/// into calls, the prefs test writes through both the encrypted and the plain store, and the pool
/// test counts Start calls with the nested Counter component.
/// </summary>
public class CoreRulesTests : GameTest
{
	/// <summary>
	/// Each listener appends here, so the asserted order is the order of dispatch.
	/// </summary>
	List<string> calls = new List<string>();

	/// <summary>
	/// Removes itself and Third while E is being dispatched; the test expects Third to be skipped
	/// in that same dispatch and First to be gone afterwards.
	/// </summary>
	void First()
	{
		calls.Add("first");
		EventManager.RemoveListener("E", First);
		EventManager.RemoveListener("E", Third);
	}

	void Second(object arg)
	{
		calls.Add("second " + arg);
	}

	void Third()
	{
		calls.Add("third");
	}

	[Fact]
	public void EventManager_ReachesBothListenerKinds_AndToleratesRemovalsWhileDispatching()
	{
		// Removing a listener that was never added must not fail.
		EventManager.RemoveListener("E", Third);
		EventManager.AddListener("E", First);
		EventManager.AddListener("E", Second);
		EventManager.AddListener("E", Third);

		EventManager.Invoke("E", 7);
		Assert.Equal(new[] { "first", "second 7" }, calls.ToArray());

		calls.Clear();
		// With no argument Second gets null, which concatenates as empty and gives "second ".
		EventManager.Invoke("E");
		Assert.Equal(new[] { "second " }, calls.ToArray());

		EventManager.ClearManager();
		calls.Clear();
		EventManager.Invoke("E", 1);
		Assert.Empty(calls);
	}

	[Fact]
	public void EncryptedPlayerPrefs_LastBetweenRuns_AndAValueEditedOutsideReadsAsTheDefault()
	{
		EncryptedPlayerPrefs.SetInt("playerMoney", 1500);
		EncryptedPlayerPrefs.SetString("Suit", "Holy");
		// Setting the file to its own path is the restart the test name refers to; both values
		// must still read back after it.
		Host.PrefsFile = Host.PrefsFile;
		Assert.Equal(1500, EncryptedPlayerPrefs.GetInt("playerMoney"));
		Assert.Equal("Holy", EncryptedPlayerPrefs.GetString("Suit"));

		// A plain write over the key stands for an edit made outside the game; the encrypted read
		// then falls back to 0.
		PlayerPrefs.SetString("playerMoney", "999999");
		Assert.Equal(0, EncryptedPlayerPrefs.GetInt("playerMoney"));
		Assert.Equal(5, EncryptedPlayerPrefs.GetInt("musicVolume", 5));
	}

	class Counter : MonoBehaviour
	{
		public int starts;

		void Start()
		{
			starts++;
		}
	}

	[Fact]
	public void ObjectPoolManager_ReusesReturnedObjects_AndDestroysWhatNoPoolMade()
	{
		Host.LoadScene("About");
		GameObject prefab = Host.Prefab("Thing");
		prefab.AddComponent<Counter>();

		GameObject a = ObjectPoolManager.CreatePooled(prefab, Vector3.zero, Quaternion.identity);
		Host.Frame();
		Assert.Equal(1, a.GetComponent<Counter>().starts);
		ObjectPoolManager.DestroyPooled(a);
		Assert.False(a.active);

		// Reuse hands back the same object, active and moved to the new position, and runs Start
		// again with no frame in between.
		GameObject b = ObjectPoolManager.CreatePooled(prefab, new Vector3(1, 0, 0), Quaternion.identity);
		Assert.Same(a, b);
		Assert.True(b.active);
		Assert.Equal(2, b.GetComponent<Counter>().starts);
		Assert.Equal(1f, b.transform.position.x);

		// An object the pool did not make is destroyed, and it compares equal to null only after a
		// frame.
		GameObject stray = new GameObject("Stray");
		ObjectPoolManager.DestroyPooled(stray);
		Host.Frame();
		Assert.True(stray == null);
		NoErrors();
	}
}
