/*
 * Rule tests that drive a running game through the Play base and check its saved preferences,
 * upgrade tables, scoring, payouts, quests, achievements, singleton lookup and two layout
 * components. RulePlay provides the shared reads that the test classes use. Prefs and Values reach
 * the preference and default-value components, Top cuts the screen text down to its first panel,
 * and Live lists active components. Crash is the usual way into a game-over state. Every test
 * first reaches the home screen or a race before it reads or changes values.
 */
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography;
using UnityEngine;
using Xunit;

/// <summary>What the rule tests read from a run: the game's components, the front panel and live objects.</summary>
public abstract class RulePlay : Play
{
	protected static Preferences Prefs { get { return Find<Preferences>(); } }
	protected static DefaultValues Values { get { return Persistent<DefaultValues>.Instance; } }

	/// <summary>The front panel's part of the screen.</summary>
	protected static string Top
	{
		get
		{
			// The screen text is a series of blocks, each opening on a line that starts with "[".
			// Cutting at the first "\n[" keeps only the first block, so
			// "[Confirm]…\n[GarageScreen]…" gives "[Confirm]…". With no second block, the whole
			// text is returned.
			string s = Screen;
			int next = s.IndexOf("\n[");
			return next < 0 ? s : s.Substring(0, next);
		}
	}

	protected static List<T> Live<T>() where T : Component
	{
		// Only objects that are active in the hierarchy count, so pooled or parked objects are
		// left out. GetComponent is called once to filter and again to select.
		return EngineHost.Objects.Where(go => go.activeInHierarchy && go.GetComponent<T>() != null).Select(go => go.GetComponent<T>()).ToList();
	}

	/// <summary>Races one-way with the gas held until the crash's game-over buttons show.</summary>
	protected void Crash()
	{
		Race();
		Do("hold GasButton");
		// The test fails if the replay button has not appeared within the wait limit of 40 passed
		// to Until.
		Assert.True(Until(() => Player.FindButton("ReplayButton") != null, 40));
	}
}

public class SavedProgressRules : RulePlay
{
	[Fact]
	public void CodecTurnsTextBackOnlyWithTheSameSalt()
	{
		EnDec codec = new EnDec();
		string cipher = codec.Encrypt("1100", "salt");
		Assert.NotEqual("1100", cipher);
		// With the wrong salt, Decrypt may either return other text or throw
		// CryptographicException. The test accepts both outcomes and only rejects getting the
		// plain text back.
		try
		{
			Assert.NotEqual("1100", codec.Decrypt(cipher, "other"));
		}
		catch (CryptographicException)
		{
		}
		Assert.Equal("1100", codec.Decrypt(cipher, "salt"));
	}

	[Fact]
	public void FirstRunHasTheDefaults()
	{
		Home();
		Preferences p = Prefs;
		// On a first run, quality, music and sound are 1, and both the coin balance and the quest
		// index are 0.
		Assert.Equal(new[] { 1, 1, 1, 0, 0 }, new[] { p.GetQualityType(), p.GetMusicState(), p.GetSfxState(), p.GetCoinBalance(), p.GetCurrentQuestIndex() });
		Assert.True(p.GetCarUnlockState(0) && p.GetLevelUnlockState(0) && p.GetModeUnlockState(0));
		Assert.False(p.GetCarUnlockState(1) || p.GetCarUnlockState(19) || p.GetLevelUnlockState(1) || p.GetModeUnlockState(1));
		// A fresh save has exactly 20 car slots, indices 0 to 19. Index 20 throws.
		Assert.Throws<System.IndexOutOfRangeException>(() => p.GetCarUnlockState(20));
	}

	[Fact]
	public void DefaultsAreSetOnlyOnTheFirstRun()
	{
		Home();
		Prefs.SetMusicState(0);
		Prefs.SetQualityType(0);
		Prefs.SetCurrentQuestIndex(4);
		// After a restart, the values changed in the last run must survive. If defaults were
		// written again, these values would be reset.
		Restart();
		Home();
		Assert.Equal(new[] { 0, 0, 4 }, new[] { Prefs.GetMusicState(), Prefs.GetQualityType(), Prefs.GetCurrentQuestIndex() });
	}

	[Fact]
	public void SaveFromAnOlderVersionGetsThirteenMoreCarSlots()
	{
		Home();
		player.Quit();
		// Setting "newDefault" to 0 before a new Player starts makes the save look like one from
		// an older version.
		PlayerPrefs.SetInt("newDefault", 0);
		player = new Player();
		Home();
		Assert.True(Prefs.GetCarUnlockState(0));
		Assert.False(Prefs.GetCarUnlockState(32));
		// The car table grows from 20 to 33 slots (0 to 32), and only car 0 stays unlocked.
		Assert.Throws<System.IndexOutOfRangeException>(() => Prefs.GetCarUnlockState(33));
	}

	[Fact]
	public void PremiumFlagIsSeededFalseAndReadsTrueOnceSet()
	{
		Home();
		// The premium key is written on the first run, but its stored value reads as not premium
		// until SetUserPrevilage("true") is called.
		Assert.NotEqual("", PlayerPrefs.GetString("PremiumUser"));
		Assert.False(Prefs.IsPremiumUser());
		Prefs.SetUserPrevilage("true");
		Restart();
		Home();
		Assert.True(Prefs.IsPremiumUser());
	}
}

public class UpgradeTableRules : RulePlay
{
	[Fact]
	public void EachStatComesFromItsRowForTheCarAndUpgrade()
	{
		Home();
		// Each getter takes a car index and an upgrade index and reads one row of its stat table.
		Assert.Equal(170f, Values.GetTopSpeed(1, 2));
		Assert.Equal(7.5f, Values.GetHandling(2, 2));
		Assert.Equal(1.15f, Values.GetBrakeStrength(3, 1));
		Assert.Equal(0.0514f, Values.GetDecayRate(6, 1));
		Values.SetTrafficDistance(5, 1);
		// The traffic distance is set from the car and upgrade indices. Car 5 at upgrade 1 gives a
		// y of 400, and car 8 at upgrade 1 gives 500.
		Assert.Equal(400f, Values.trafficDistance.y);
		Values.SetTrafficDistance(8, 1);
		Assert.Equal(500f, Values.trafficDistance.y);
	}

	[Fact]
	public void UnknownCarGivesZeroAndUpgradeOutsideTheTableThrows()
	{
		Home();
		// A car index with no row gives 0 rather than throwing. An upgrade index of 3 or -1 lies
		// outside the rows and does throw.
		Assert.Equal(0f, Values.GetTopSpeed(9, 0));
		Assert.Throws<System.IndexOutOfRangeException>(() => Values.GetHandling(0, 3));
		Assert.Throws<System.IndexOutOfRangeException>(() => Values.GetBrakeStrength(0, -1));
	}
}

public class ScoreRules : RulePlay
{
	[Fact]
	public void HudScoreAddsDistanceWrongLaneCloseCallsAndTopSpeed()
	{
		Race();
		CarController.distance = 400;
		CarController.wrongLaneTime = 3.5f;
		CarController.overtakes = 2;
		CarController.topSpeedTime = 5.9f;
		CarController.previousScore = 50;
		// HudSpeed works from the static counters set above. The expected total score of 670 is
		// the final score of 620 plus the previousScore of 50.
		Car.HudSpeed(10, 0);
		Assert.Equal(new[] { 30, 300, 620, 670 }, new[] { CarController.currSpeed, CarController.score, CarController.finalScore, CarController.totalScore });
	}

	[Fact]
	public void ScoreStopsOnlyAboveTheCap()
	{
		Race();
		CarController.distance = 400;
		// A final score above the cap is left as it is. At exactly the cap, the score is worked
		// out again, here to 300 from the distance alone.
		CarController.finalScore = Values.ScoreCap + 1;
		Car.HudSpeed(10, 0);
		Assert.Equal(Values.ScoreCap + 1, CarController.finalScore);
		CarController.finalScore = Values.ScoreCap;
		Car.HudSpeed(10, 0);
		Assert.Equal(300, CarController.finalScore);
	}

	[Fact]
	public void PayoutRatesWithWrongLanePaidOnlyInTwoWay()
	{
		Crash();
		int coins = Prefs.GetCoinBalance();
		// With the same inputs, one-way mode pays 140 + 125 + 37 = 302. Two-way mode pays those
		// 302 again plus 50 for the wrong lane, so after both calls the balance has grown by 302 +
		// 302 + 50.
		Find<GameOverScreen>().updateGameOverScreen(10, 0, 7, 2500f, 3.75f, 12.6f);
		Assert.Equal(coins + 140 + 125 + 37, Prefs.GetCoinBalance());
		Values.SetDrivingMode(1);
		Find<GameOverScreen>().updateGameOverScreen(10, 0, 7, 2500f, 3.75f, 12.6f);
		Assert.Equal(coins + 302 + 302 + 50, Prefs.GetCoinBalance());
	}

	[Fact]
	public void HighScoreIsKeptPerMode()
	{
		Crash();
		int score = CarController.finalScore;
		Assert.Equal(score, Prefs.GetHighScore());
		// Each driving mode has its own high score, so two-way starts at 0. A score of one less
		// than the one-way best still becomes the two-way best and is sent to the two-way
		// leaderboard.
		Values.SetDrivingMode(1);
		Assert.Equal(0, Prefs.GetHighScore());
		Find<GameOverScreen>().updateGameOverScreen(score - 1);
		Assert.Contains("submitted to YOUR_LEADERBOARD_TWOWAY_HIGHSCORE_ID", output.ToString());
		Values.SetDrivingMode(0);
		Assert.Equal(score, Prefs.GetHighScore());
		Find<GameOverScreen>().updateGameOverScreen(score);
		Assert.Contains("\"Best: " + score + "\"", Screen);
	}
}

public class QuestRules : RulePlay
{
	[Fact]
	public void UnmetQuestKeepsItsIndexAndItsBonusIsPaidOnlyOnceOver()
	{
		Crash();
		Assert.Equal(0, Prefs.GetCurrentQuestIndex());
		// When a quest is not met, the index stays at 0 and the bonus row shows "-" and 0.
		Assert.Contains("\"Quest Bonus\"\n  \"-\"\n  \"0\"", Screen);
		int coins = Prefs.GetCoinBalance();
		// A bonus of 999 pays nothing while questOver is false. Once questOver is set, a bonus of
		// 0 still pays 100 coins.
		Find<GameOverScreen>().updateGameOverScreen(10, 999);
		Assert.Equal(coins, Prefs.GetCoinBalance());
		Find<QuestMaster>().questOver = true;
		Find<GameOverScreen>().updateGameOverScreen(10, 0);
		Assert.Equal(coins + 100, Prefs.GetCoinBalance());
	}

	[Fact]
	public void PassingTheLastQuestUnlocksTheChampionAndEndsTheQuests()
	{
		Home();
		Prefs.SetCurrentQuestIndex(92);
		Assert.DoesNotContain("CHAMPION", output.ToString());
		// Moving the quest index from 92 to 93 unlocks the champion achievement. After a crash at
		// 93, the screen shows that more quests are coming and the index does not move past 93.
		Prefs.SetCurrentQuestIndex(93);
		Assert.Contains("[game services] achievement YOUR_ACHIEVEMENT_CHAMPION_ID unlocked", output.ToString());
		Crash();
		Assert.Contains("\"More quests Coming soon!\"", Screen);
		Assert.Equal(93, Prefs.GetCurrentQuestIndex());
	}
}

public class AchievementRules : RulePlay
{
	[Fact]
	public void TheFifthOwnedCarUnlocksTheCollector()
	{
		Home();
		// The car count is set to 4, so buying car 1 brings it to 5. That unlocks the collector
		// achievement and not the hobbyist one.
		PlayerPrefs.SetInt("TotalCars", 4);
		Prefs.SetCoinBalance(1000);
		Do("tap PlayButton", "tap ForwardSelection", "tap UnlockButton", "tap YesButton");
		Assert.Equal(5, PlayerPrefs.GetInt("TotalCars"));
		Assert.Contains("achievement YOUR_ACHIEVEMENT_COLLECTOR_ID unlocked", output.ToString());
		Assert.DoesNotContain("HOBBYIST", output.ToString());
	}
}

public class SingletonRules : RulePlay
{
	class ReadsValuesOnWake : MonoBehaviour
	{
		/// <summary>
		/// This Awake may ask for the DefaultValues instance before the DefaultValues component on
		/// the same object has woken.
		/// </summary>
		void Awake() { Persistent<DefaultValues>.Instance.SetDrivingMode(0); }
	}

	[Fact]
	public void ASingletonLookedUpBeforeItWakesIsKept()
	{
		GameObject go = new GameObject("Values");
		go.SetActive(false);
		go.AddComponent<ReadsValuesOnWake>();
		DefaultValues values = go.AddComponent<DefaultValues>();
		go.SetActive(true);
		// The instance found early must be kept. Neither the object nor the DefaultValues
		// component may be destroyed as a duplicate.
		Assert.True(go && values);
		Assert.Same(values, Persistent<DefaultValues>.Instance);
	}
}

public class LayoutComponentRules : RulePlay
{
	[Fact]
	public void ReLayoutSpreadsTheChildrenOnce()
	{
		GameObject parent = new GameObject("Layout");
		GameObject child = new GameObject("Child");
		child.transform.SetParent(parent.transform, false);
		child.transform.position = new Vector3(1, 2, 3);
		parent.AddComponent<ReLayout>();
		Do("wait 0.1");
		// ReLayout scales x and z by 100 and leaves y as it is, so (1, 2, 3) becomes (100, 2,
		// 300).
		Assert.Equal(new[] { 100f, 2f, 300f }, new[] { child.transform.position.x, child.transform.position.y, child.transform.position.z });
	}

	[Fact]
	public void LightmapsGetNoEmptySlot()
	{
		new GameObject("Lightmaps").AddComponent<LoadLightmapData>().prefab = new GameObject("Level");
		Do("wait 0.034");
		// After the short wait, the lightmap array may hold no null entry, even though the level
		// prefab is an empty object.
		Assert.DoesNotContain(null, LightmapSettings.lightmaps);
	}
}
