/*
 * End-to-end tests that drive the whole game through a scripted player. Do runs commands such as
 * tap, hold, release, wait, drag, tilt and back. Until waits for a condition under a time limit
 * and reports whether it held. Screen gives the current screen as text, which the tests match by
 * its [Screen] header, <Button> names, quoted labels and a trailing sounds: list. Each test first
 * reaches the home screen or a running race, then checks that text, the captured log in output,
 * saved PlayerPrefs and static game fields. RacePlay adds the traffic, crash and HUD-number
 * helpers that the race tests share.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;

/// <summary>
/// Race helpers: a crash arranged by putting a traffic car in the player's way, and the HUD numbers.
/// </summary>
public abstract class RacePlay : Play
{
	/// <summary>
	/// Collects every TrafficAI among the engine's objects in their listed order; callers take
	/// element 0, so a scene with no traffic car throws ArgumentOutOfRangeException there.
	/// </summary>
	protected static List<TrafficAI> Traffic()
	{
		return EngineHost.Objects.Select(go => go.GetComponent<TrafficAI>()).Where(t => t != null).ToList();
	}

	/// <summary>
	/// Reactivates the first traffic car, so this works even after a test has switched traffic off,
	/// and puts it at the player's car offset by dx on x and dz on z at the same height.
	/// </summary>
	protected static void PlaceTraffic(float dx, float dz)
	{
		TrafficAI car = Traffic()[0];
		car.gameObject.SetActive(true);
		car.transform.position = Car.transform.position + new Vector3(dx, 0, dz);
	}

	/// <summary>Drives into a traffic car up to the game-over screen.</summary>
	protected void Crash()
	{
		// Three seconds of gas bring the car up to speed before a traffic car is dropped 8 units
		// straight ahead in its lane; the game-over wait allows 10 seconds and shows the screen
		// text if it fails.
		Do("hold GasButton", "wait 3");
		PlaceTraffic(0, 8);
		Assert.True(Until(() => Screen.StartsWith("[GameOverScreen]"), 10), Screen);
	}

	/// <summary>
	/// Parses the first capture group of the first match in the screen text; with no match the
	/// group is empty and int.Parse throws FormatException, failing the test.
	/// </summary>
	protected static int Number(string pattern)
	{
		return int.Parse(Regex.Match(Screen, pattern).Groups[1].Value);
	}

	/// <summary>
	/// A HUD label "85 Km/h" in the screen text gives 85.
	/// </summary>
	protected static int Speed { get { return Number("\"(\\d+) Km/h\""); } }
}

public class StartTests : Play
{
	[Fact]
	public void SplashThenDisclaimersThenHomeWithMusic()
	{
		List<string> seen = new List<string>();
		float disclaimersAt = 0;
		Until(() =>
		{
			string s = Screen;
			bool splash = s.Contains("[SplashImage]"), disclaimers = s.Contains("[Disclaimer1]");
			// A frame showing both or neither of the splash image and the first disclaimer gives
			// null and is not recorded, so frames in between add nothing.
			string state = s.StartsWith("[HomeScreen]") ? "home" : splash && !disclaimers ? "splash" : disclaimers && !splash ? "disclaimers" : null;
			// Zero doubles as not yet seen; the first frame with the disclaimers stores the game
			// clock, which must fall between 1.9 and 2.2 seconds.
			if (state == "disclaimers" && disclaimersAt == 0) disclaimersAt = Time.time;
			// Only a change of state is appended, so a screen held for many frames appears once
			// and the list must read exactly splash, disclaimers, home.
			if (state != null && (seen.Count == 0 || seen[seen.Count - 1] != state)) seen.Add(state);
			return state == "home";
		}, 5);
		Assert.Equal(new[] { "splash", "disclaimers", "home" }, seen);
		Assert.InRange(disclaimersAt, 1.9f, 2.2f);
		// The greeting carries the account name of the machine running the tests.
		Assert.Contains("\"Welcome! " + Environment.UserName + "\"", Screen);
		Assert.Contains("sounds: music", Screen);
	}
}

public class HomeTests : Play
{
	[Fact]
	public void ShowsTheBalanceAndEveryButtonAndTheCoinBarOpensTheShop()
	{
		Home();
		// The balance changes after the home screen is already up, so the 250 checked later shows
		// the counter is read again on the way back from the shop.
		Find<Preferences>().SetCoinBalance(250);
		Do("tap CounterBase");
		Assert.StartsWith("[IAPScreen]", Screen);
		Do("tap BackButton");
		string home = Screen;
		Assert.StartsWith("[HomeScreen]", home);
		// The newline and four spaces match the counter's label nested under the CounterBase
		// element in the screen text.
		Assert.Contains("<CounterBase>\n    \"250\"", home);
		foreach (string button in new[] { "Play", "Achievement", "LeaderBoard", "MoreGames", "Setting", "Quest", "GPlus", "RateUs" })
			Assert.Contains("<" + button + "Button>", home);
	}
}

public class GarageTests : Play
{
	/// <summary>
	/// The tests compare this with StartsWith, so only the start of the vehicle's name matters.
	/// </summary>
	static string CarShown { get { return Find<GarageScreen>().playerVehicle.name; } }

	[Fact]
	public void ArrowsWrapAroundTheNineCarsAndLockedOnesShowTheirPrice()
	{
		Home();
		// One step back from the first car wraps to Car8, the last of nine, which is locked at
		// 30000.
		Do("tap PlayButton", "tap BackwardSelection");
		Assert.StartsWith("Car8", CarShown);
		Assert.Contains("\"Locked\"", Screen);
		Assert.Contains("\"30000\"", Screen);
		// Two steps forward go from Car8 to Car0 to Car1, which is priced at 200.
		Do("tap ForwardSelection", "tap ForwardSelection");
		Assert.StartsWith("Car1", CarShown);
		Assert.Contains("\"200\"", Screen);
		// Eight more steps from Car1 reach index 9, which wraps to Car0; Car0 is owned from the
		// start, so it shows no lock and offers a Select button.
		for (int i = 0; i < 8; i++) Do("tap ForwardSelection");
		Assert.StartsWith("Car0", CarShown);
		Assert.DoesNotContain("Locked", Screen);
		Assert.Contains("<SelectButton>", Screen);
	}

	[Fact]
	public void UnlockingACarTakesItsPriceAndSelectTakesItToLevelSelection()
	{
		Home();
		// With 1000 coins, unlocking Car1 at 200 must leave 800, log the analytics event and set
		// TotalCars to 1.
		Find<Preferences>().SetCoinBalance(1000);
		Do("tap PlayButton", "tap ForwardSelection", "tap UnlockButton");
		Assert.StartsWith("[Confirm]\n  \"Unlock?\"", Screen);
		Assert.Contains("\"200\"", Screen);
		Do("tap YesButton");
		Assert.Equal(800, Find<Preferences>().GetCoinBalance());
		Assert.Contains("[analytics] EVENT Engagement / Car Unlock / Car 1 / 1", output.ToString());
		Assert.Equal(1, PlayerPrefs.GetInt("TotalCars"));
		Assert.StartsWith("[GarageScreen]", Screen);
		Assert.Contains("\"800\"", Screen);
		Do("tap SelectButton");
		Assert.StartsWith("[LevelSelectionScreen]", Screen);
		// Selecting passes the car on show to QuestMaster.
		Assert.StartsWith("Car1", Find<QuestMaster>().playerCar.name);
	}

	[Fact]
	public void TooFewCoinsAskToOpenTheShop()
	{
		Home();
		// No balance is set, so the 200 unlock cannot be paid and the game offers the shop; the
		// balance must stay 0.
		Do("tap PlayButton", "tap ForwardSelection", "tap UnlockButton");
		Assert.StartsWith("[Confirm]\n  \"No Coins?\"", Screen);
		Do("tap YesButton");
		Assert.StartsWith("[IAPScreen]", Screen);
		Assert.Equal(0, Find<Preferences>().GetCoinBalance());
	}

	[Fact]
	public void DraggingTurnsTheCameraFasterInTheDragsDirection()
	{
		Home();
		Do("tap PlayButton");
		Transform camera = EngineHost.Objects.First(go => go.name == "GarageCamera").transform;
		Func<float> turn = () =>
		{
			float before = camera.eulerAngles.y;
			Do("wait 0.5");
			// Yaw change over half a second, wrapped into -180..180. From 350 to 10 gives (10 -
			// 350 + 540) % 360 - 180 = 20. Adding 540 keeps the dividend positive, because C#'s %
			// keeps the sign of the dividend.
			return (camera.eulerAngles.y - before + 540) % 360 - 180;
		};
		float idle = turn();
		Do("drag -30");
		float dragged = turn();
		// The idle spin must be positive, and a drag of -30 must turn the camera the other way at
		// more than twice the idle rate.
		Assert.True(idle > 0 && dragged < -2 * idle, idle + " then " + dragged);
	}
}

public class LevelSelectionTests : Play
{
	static IEnumerable<string> Road()
	{
		// Lists each active road generator as "level quality", once per distinct pair, so several
		// generators on one road give one entry.
		return EngineHost.Objects.Where(go => go.activeInHierarchy).Select(go => go.GetComponent<CityGenerator>()).Where(c => c != null).Select(c => c.level + " " + c.quality).Distinct();
	}

	[Fact]
	public void CountryOpensTheModeScreenOnItsRoadAtTheSavedQuality()
	{
		Home();
		// Quality 0 is saved first and must come out as "low" on the country road.
		Find<Preferences>().SetQualityType(0);
		Do("tap PlayButton", "tap SelectButton");
		Assert.StartsWith("[LevelSelectionScreen]", Screen);
		Assert.Equal(2, Regex.Matches(Screen, "\"Coming Soon\"").Count);
		// Desert and beach are the two Coming Soon levels; tapping them only logs and stays on the
		// selection screen.
		Do("tap lsDesertLevelButton", "tap lsBeachLevelButton");
		Assert.StartsWith("[LevelSelectionScreen]", Screen);
		Assert.Contains("Desert Selected", output.ToString());
		Assert.Contains("Beach Selected", output.ToString());
		Do("tap BackButton");
		Assert.StartsWith("[GarageScreen]", Screen);
		// Back went to the garage, so Select is tapped again to return before choosing the
		// country.
		Do("tap SelectButton", "tap lsCountryLevelButton");
		Assert.StartsWith("[LevelModeScreen]", Screen);
		Assert.Equal(new[] { "country low" }, Road());
	}

	[Fact]
	public void CityIsBoughtThroughTheConfirmationAndThenOpens()
	{
		Home();
		// 400 coins minus the city's price of 300 must leave 100; the first tap only buys the
		// level, and the second opens the mode screen.
		Find<Preferences>().SetCoinBalance(400);
		Do("tap PlayButton", "tap SelectButton", "tap lsCityLevelButton");
		Assert.StartsWith("[Confirm]\n  \"Unlock?\"", Screen);
		Assert.Contains("\"300\"", Screen);
		Do("tap YesButton");
		Assert.Equal(100, Find<Preferences>().GetCoinBalance());
		Assert.StartsWith("[LevelSelectionScreen]", Screen);
		Do("tap lsCityLevelButton");
		Assert.StartsWith("[LevelModeScreen]", Screen);
		Assert.Equal(new[] { "city high" }, Road());
	}
}

public class ModeTests : Play
{
	[Fact]
	public void TwoWayStartsARaceInTwoWayMode()
	{
		// The asserts expect Race, given the two-way mode button, to come back with the race
		// running and its countdown over.
		Race("twoWayModeBase");
		Assert.Equal(DefaultValues.levelmode.twoway, Persistent<DefaultValues>.Instance.mode);
		Assert.StartsWith("[hudScreen]", Screen);
		Assert.True(CarController.gameStart && CarController.countDownDone);
	}

	[Fact]
	public void CoinBarAndBack()
	{
		Home();
		// The shop opened from the mode screen must return there, and LMBackButton must lead one
		// screen further back.
		Do("tap PlayButton", "tap SelectButton", "tap lsCountryLevelButton", "tap CounterBase");
		Assert.StartsWith("[IAPScreen]", Screen);
		Do("tap BackButton");
		Assert.StartsWith("[LevelModeScreen]", Screen);
		Do("tap LMBackButton");
		Assert.StartsWith("[LevelSelectionScreen]", Screen);
	}
}

public class RaceTests : RacePlay
{
	[Fact]
	public void CountdownDigitsThenGo()
	{
		Home();
		// The race is reached by taps, not by Race, so the countdown is still to come.
		Do("tap PlayButton", "tap SelectButton", "tap lsCountryLevelButton", "tap oneWayModeBase");
		List<string> shown = new List<string>();
		Until(() =>
		{
			// Each label is recorded on the first poll that shows it; the 4-second limit covers
			// the whole countdown.
			foreach (string digit in new[] { "3", "2", "1", "GO.!" })
				if (Screen.Contains("\"" + digit + "\"") && !shown.Contains(digit)) shown.Add(digit);
			return CarController.countDownDone;
		}, 4);
		Assert.Equal(new[] { "3", "2", "1", "GO.!" }, shown);
		Assert.Equal(DefaultValues.levelmode.oneway, Persistent<DefaultValues>.Instance.mode);
	}

	[Fact]
	public void GasBrakeAndTiltDriveTheCarPastMovingTraffic()
	{
		Race();
		Transform traffic = Traffic()[0].transform;
		// The traffic car's starting z is kept to show that it drives forward on its own.
		float trafficZ = traffic.position.z;
		Do("hold GasButton", "wait 2.5");
		// Two and a half seconds of gas must reach 70 to 100 Km/h.
		Assert.InRange(Speed, 70, 100);
		Assert.True(traffic.position.z > trafficZ);
		int score = Number("\"Score: (\\d+)\"");
		// Tilting right for a second must raise the score, move the car past x = 1 and show a
		// distance between 00.1 and 00.9 Km.
		Do("tilt 0.8", "wait 1");
		Assert.True(Number("\"Score: (\\d+)\"") > score);
		Assert.Matches("\"00\\.[1-9] Km\"", Screen);
		Assert.True(Car.transform.position.x > 1);
		int fast = Speed;
		// Braking for a second must shed more than 10 Km/h.
		Do("release GasButton", "hold BrakeButton", "wait 1");
		Assert.True(Speed < fast - 10);
	}

	[Fact]
	public void AFingerSlidOffTheGasEndsThePressWhenLifted()
	{
		Race();
		Do("hold GasButton", "wait 2");
		// Fires the gas button's PointerUp handlers directly while the test's own hold is never
		// released, as a finger lifted off elsewhere would; the speed must still drop.
		foreach (EventTrigger.Entry entry in Player.FindButton("GasButton").GetComponent<EventTrigger>().triggers)
			if (entry.eventID == EventTriggerType.PointerUp) entry.callback.Invoke(new BaseEventData());
		int fast = Speed;
		Do("wait 1");
		Assert.True(Speed < fast);
	}

	[Fact]
	public void ArrowButtonsSteerWhenChosenInTheSettings()
	{
		Home();
		// settAccelLeftButton switches steering to the arrow buttons, control type 1 as
		// SettingsTests reads it back.
		Do("tap SettingButton", "tap settAccelLeftButton", "tap settHomeButton");
		Race();
		Do("hold RightArrow", "wait 1");
		Assert.True(Car.transform.position.x > 1);
		// Two seconds of left are needed to cross back over the centre, from x > 1 to x < -1.
		Do("release RightArrow", "hold LeftArrow", "wait 2");
		Assert.True(Car.transform.position.x < -1);
	}

	[Fact]
	public void PassingCloseToTrafficAt80CountsACloseCall()
	{
		Race();
		Do("hold GasButton", "wait 3");
		// At speed, a car 2 to the side and 3.5 ahead is passed without contact; this must count
		// one close call, show +100 and play the closeCall sound.
		PlaceTraffic(2, 3.5f);
		Assert.True(Until(() => CarController.overtakes == 1, 1));
		Assert.Contains("\"+100\"", Screen);
		Assert.Contains("closeCall", Screen);
	}

	[Fact]
	public void ACrashShowsBrokenGlassThenTheGameOverScreen()
	{
		Race();
		Do("hold GasButton", "wait 3");
		PlaceTraffic(0, 8);
		// Impact must show within 3 seconds, and the game-over screen must follow about a second
		// after it.
		Assert.True(Until(() => Shown("Impact"), 3));
		Assert.Contains("crash", Screen);
		float at = Time.time;
		Assert.True(Until(() => Screen.StartsWith("[GameOverScreen]"), 2));
		Assert.InRange(Time.time - at, 0.9f, 1.1f);
	}
}

public class PauseTests : RacePlay
{
	[Fact]
	public void PauseStopsTimeAndResumeCountsDownAgain()
	{
		Race();
		// Pausing must stop the game clock and show the score, distance and sound labels.
		Do("hold GasButton", "wait 1", "tap PauseButton");
		Assert.Equal(0, Time.timeScale);
		string pause = Screen;
		Assert.StartsWith("[PauseScreen]", pause);
		Assert.Contains("\"" + CarController.finalScore + "\"", pause);
		Assert.Contains(" Kms.\"", pause);
		Assert.Contains("\"Music:\"", pause);
		Assert.Contains("\"SFX:\"", pause);
		// With time stopped, the car's z must be exactly unchanged after a second of waiting.
		float z = Car.transform.position.z;
		Do("wait 1");
		Assert.Equal(z, Car.transform.position.z);
		// Resuming restores the time scale and restarts the countdown from 3.
		Do("tap pwResumeButton");
		Assert.Equal(1, Time.timeScale);
		Assert.StartsWith("[hudScreen]", Screen);
		Assert.Contains("\"3\"", Screen);
		Assert.True(Until(() => CarController.countDownDone, 3));
	}

	[Fact]
	public void BackKeyPausesAndHomeLeavesTheRace()
	{
		Race();
		Do("back");
		Assert.Equal(0, Time.timeScale);
		Assert.StartsWith("[PauseScreen]", Screen);
		// Leaving from the pause screen must restore the time scale and end the race.
		Do("tap pwHomeButton");
		Assert.Equal(1, Time.timeScale);
		Assert.StartsWith("[HomeScreen]", Screen);
		Assert.False(CarController.gameStart);
	}

	[Fact]
	public void RestartStartsTheRaceAfresh()
	{
		Race();
		Do("hold GasButton", "wait 2", "tap PauseButton", "tap pwRestartButton");
		Assert.Equal(1, Time.timeScale);
		Assert.StartsWith("[hudScreen]", Screen);
		// A restart resets the distance to 0.
		Assert.Equal(0, CarController.distance);
	}
}

public class GameOverTests : RacePlay
{
	[Fact]
	public void ShowsTheScorePaysTheCoinsAndReplayStartsANewRace()
	{
		Race();
		Crash();
		int score = CarController.finalScore;
		string over = Screen;
		// On the first race the score is also the best, so both lines carry the same number.
		Assert.Contains("\"Score\"\n  \"" + score + "\"\n  \"New Best: " + score + "\"", over);
		Assert.Contains("[game services] score " + score + " submitted to YOUR_LEADERBOARD_ONEWAY_HIGHSCORE_ID", output.ToString());
		// Takes the number after "+" on the line below "Total coins:"; the balance started at 0,
		// so it must equal everything paid.
		int paid = Number("\"Total coins:\"\n +\"\\+(\\d+)\"");
		Assert.True(paid > 0);
		Assert.Equal(paid, Find<Preferences>().GetCoinBalance());
		// The replay button is absent at first and must appear within 3 seconds.
		Assert.DoesNotContain("<ReplayButton>", over);
		Assert.True(Until(() => Screen.Contains("<ReplayButton>"), 3));
		Do("tap ReplayButton");
		Assert.StartsWith("[hudScreen]", Screen);
		Assert.Contains("\"3\"", Screen);
		Assert.True(Until(() => CarController.countDownDone, 3));
	}

	[Fact]
	public void ChangeModeHomeAndAnAdEverySecondDeath()
	{
		Race();
		Crash();
		// The 2.5-second wait gives the first game-over screen time to show an ad, and none may
		// appear.
		Do("wait 2.5");
		Assert.DoesNotContain("[ads] interstitial shown", output.ToString());
		Do("tap ChangeModeButton");
		Assert.StartsWith("[LevelModeScreen]", Screen);
		// The new race gets 2.5 seconds before the second crash, after which the ad must appear.
		Do("tap oneWayModeBase", "wait 2.5");
		Crash();
		Assert.True(Until(() => output.ToString().Contains("[ads] interstitial shown"), 2.5f));
		Do("tap HomeButton");
		Assert.StartsWith("[HomeScreen]", Screen);
		// Music must be playing again on the home screen.
		Assert.Contains("sounds: music", Screen);
	}
}

public class SettingsTests : RacePlay
{
	[Fact]
	public void TogglesAreSavedAndSignInCanBeSwitched()
	{
		Home();
		Do("tap SettingButton");
		Assert.StartsWith("[SettingScreen]", Screen);
		Do("tap settAccelLeftButton", "tap settMusicLeftButton", "tap settSfxRightButton", "tap settQualityRightButton");
		// After one tap each, Control reads 1 and Music, Sfx and Quality read 0.
		Assert.Equal(new[] { 1, 0, 0, 0 }, new[] { "Control", "Music", "Sfx", "Quality" }.Select(PlayerPrefs.GetInt));
		// Only the text after "sounds:" is searched, so music must be gone from the sound list;
		// without that marker IndexOf gives -1 and Substring throws.
		Assert.DoesNotContain("music", Screen.Substring(Screen.IndexOf("sounds:")));
		// The same button signs out and back in, and its label follows the state.
		Do("tap logOutButton");
		Assert.Contains("[game services] signed out", output.ToString());
		Assert.Contains("<logOutButton>\n    \"Sign In\"", Screen);
		Do("tap logOutButton");
		Assert.Contains("<logOutButton>\n    \"Logout\"", Screen);
		Do("tap settHomeButton");
		Assert.StartsWith("[HomeScreen]", Screen);
	}

	[Fact]
	public void MusicSwitchedOffStaysOffAfterARace()
	{
		Home();
		// Music is switched off before the race and must still be off on the game-over screen.
		Do("tap SettingButton", "tap settMusicLeftButton", "tap settHomeButton");
		Race();
		Crash();
		Do("wait 0.1");
		Assert.DoesNotContain("music", Screen.Substring(Screen.IndexOf("sounds:")));
	}
}

public class QuestTests : RacePlay
{
	[Fact]
	public void ListShowsTheCurrentQuestAndHidesLaterOnes()
	{
		Home();
		Do("tap QuestButton");
		Assert.StartsWith("[QuestsScreen]", Screen);
		Assert.Contains("\"1. Travel 0.5 kms in one race. \"", Screen);
		// Only the current quest is spelled out; later ones read "Upcoming quest".
		Assert.Contains("\"2. Upcoming quest\"", Screen);
		Do("tap BackButton");
		Assert.StartsWith("[HomeScreen]", Screen);
		// The coin counter on the quest screen must reflect a balance set while away.
		Find<Preferences>().SetCoinBalance(250);
		Do("tap QuestButton");
		Assert.Contains("<CounterBase>\n    \"250\"", Screen);
	}

	[Fact]
	public void HalfAKilometreCompletesTheFirstQuestAndPaysAtGameOver()
	{
		Race();
		// All traffic is switched off so nothing ends the run early; Crash still works because
		// PlaceTraffic reactivates one car.
		foreach (TrafficAI car in Traffic()) car.gameObject.SetActive(false);
		Do("hold GasButton");
		// 500 is the quest's half kilometre; 30 seconds allows for the climb to speed.
		Assert.True(Until(() => CarController.distance >= 500, 30));
		Do("wait 0.1");
		Assert.Contains("\"Quest complete!\"", Screen);
		Assert.Contains("questComplete", Screen);
		Crash();
		Assert.Contains("\"Quest complete\"", Screen);
		// The bonus row shows "-" then "+100", and the coin total must match the saved balance.
		Assert.Contains("\"Quest Bonus\"\n  \"-\"\n  \"+100\"", Screen);
		Assert.Equal(Number("\"Total coins:\"\n +\"\\+(\\d+)\""), Find<Preferences>().GetCoinBalance());
		Assert.True(Until(() => Screen.Contains("<ReplayButton>"), 6));
		Assert.Contains("\"Next Quest!\"", Screen);
		// Once the screen settles, the next quest is announced and quest index 1 is saved.
		Assert.Equal(1, Find<Preferences>().GetCurrentQuestIndex());
	}
}

public class ShopTests : Play
{
	[Fact]
	public void FourPacksAndAPurchaseEndsInTransactionFailed()
	{
		Home();
		Do("tap CounterBase");
		for (int i = 1; i <= 4; i++) Assert.Contains("<iapPack" + i + ">", Screen);
		// The short wait after the tap lets the refused purchase come back and raise the failure
		// dialogue; no coins are granted.
		Do("tap iapPack1", "wait 0.034");
		Assert.Matches("\\[billing\\] purchase of .* refused", output.ToString());
		Assert.StartsWith("[DialoguBox]", Screen);
		Assert.Contains("\"Transaction Failed. Try Again later.\"", Screen);
		Assert.Equal(0, Find<Preferences>().GetCoinBalance());
	}

	[Fact]
	public void BackReturnsToTheGarageAlsoWhenOpenedFromItsConfirmation()
	{
		Home();
		Do("tap PlayButton", "tap CounterBase", "tap BackButton");
		Assert.StartsWith("[GarageScreen]", Screen);
		// With no coins, YesButton opens the shop from the garage's unlock confirmation; Back must
		// land on the garage with the confirmation gone.
		Do("tap ForwardSelection", "tap UnlockButton", "tap YesButton", "tap BackButton");
		Assert.StartsWith("[GarageScreen]", Screen);
		Assert.DoesNotContain("[Confirm]", Screen);
	}
}

public class MoreGamesTests : Play
{
	[Fact]
	public void ListsTheCampaignsAndOpensTheirStorePages()
	{
		Home();
		Do("tap MoreGamesButton");
		CrossPromoAssets campaigns = Find<CrossPromoAssets>();
		Assert.StartsWith("[MoreGamesScreen]", Screen);
		// Each campaign name appears, with one Download Now! label per campaign.
		foreach (string name in campaigns.names) Assert.Contains("\"" + name + "\"", Screen);
		Assert.Equal(campaigns.names.Length, Regex.Matches(Screen, "\"Download Now!\"").Count);
		// Campaign buttons are named by bundle id; the second one must open its store page, so the
		// list needs at least two.
		Do("tap " + campaigns.bundleIds[1]);
		Assert.Contains("[open url] https://play.google.com/store/apps/details?id=" + campaigns.bundleIds[1], output.ToString());
		Do("tap BackButton");
		Assert.StartsWith("[HomeScreen]", Screen);
		Find<Preferences>().SetCoinBalance(250);
		Do("tap MoreGamesButton");
		Assert.Contains("<CounterBase>\n    \"250\"", Screen);
	}
}

public class GameServicesTests : Play
{
	[Fact]
	public void SignedInTheButtonsShowTheLists()
	{
		Home();
		// Signed in by default, the two buttons log the achievement and leaderboard lists.
		Do("tap AchievementButton", "tap LeaderBoardButton");
		Assert.Contains("[game services] achievements: ", output.ToString());
		Assert.Contains("[game services] leaderboards: ", output.ToString());
	}

	[Fact]
	public void SignedOutTheySignInSilently()
	{
		Home();
		Do("tap SettingButton", "tap logOutButton", "tap settHomeButton");
		// Only the log written after this point is checked.
		int from = output.ToString().Length;
		// The achievement button signs in again, settings sign out once more, then the leaderboard
		// button signs in: two silent sign-ins and no lists.
		Do("tap AchievementButton", "tap SettingButton", "tap logOutButton", "tap settHomeButton", "tap LeaderBoardButton");
		string after = output.ToString().Substring(from);
		Assert.Equal(2, Regex.Matches(after, "\\[game services\\] signed in as").Count);
		Assert.DoesNotContain("achievements:", after);
		Assert.DoesNotContain("leaderboards:", after);
	}
}

public class ShareTests : Play
{
	[Fact]
	public void ShareAndRateUs()
	{
		Home();
		Do("tap GPlusButton", "wait 0.034");
		string log = output.ToString();
		int share = log.IndexOf("[game services] share: I LOVE this game! https://play.google.com/store/apps/details?id=");
		// The sharing-finished event must be logged after the share line.
		Assert.True(share >= 0 && log.IndexOf("finishedSharingEvent", share) > share);
		Do("tap RateUsButton");
		// Rate Us must log its analytics event and open the store page.
		Assert.Contains("[analytics] EVENT Home Screen / Rate Us / Click / 1", output.ToString());
		Assert.Contains("[open url] https://play.google.com/store/apps/details?id=", output.ToString());
	}
}

public class BackKeyTests : Play
{
	[Fact]
	public void BackFollowsTheScreensAndQuitsFromHome()
	{
		Home();
		// Back goes from level selection to the garage, from the garage and from settings to home,
		// and from home asks to quit.
		Do("tap PlayButton", "tap SelectButton", "back");
		Assert.StartsWith("[GarageScreen]", Screen);
		Do("back");
		Assert.StartsWith("[HomeScreen]", Screen);
		Do("tap SettingButton", "back");
		Assert.StartsWith("[HomeScreen]", Screen);
		Do("back");
		Assert.StartsWith("[Confirm]\n  \"Quit?\"", Screen);
		// No closes the question, back asks again, and Yes ends play and asks the engine to quit.
		Do("tap NoButton", "back", "tap YesButton");
		Assert.True(player.Ended && EngineHost.QuitRequested);
		Assert.Contains("[application] quit", output.ToString());
	}
}

public class ProgressTests : Play
{
	[Fact]
	public void WhatOneRunWroteIsReadBackOnTheNext()
	{
		Home();
		Preferences prefs = Find<Preferences>();
		prefs.SetCoinBalance(1000);
		prefs.SetHighScore(1234);
		prefs.SetCurrentQuestIndex(1);
		// After values are set directly, control switches to arrows and Car1 is bought for 200,
		// leaving 800.
		Do("tap SettingButton", "tap settAccelLeftButton", "tap settHomeButton", "tap PlayButton", "tap ForwardSelection", "tap UnlockButton", "tap YesButton");
		// The raw CoinBalance string must not be plain "800", yet the next run must read 800 back.
		Assert.NotEqual("800", PlayerPrefs.GetString("CoinBalance"));
		// Restart begins a new run on the saved data, after which every value is read back.
		Restart();
		Home();
		prefs = Find<Preferences>();
		Assert.Contains("<CounterBase>\n    \"800\"", Screen);
		Assert.Equal(1234, prefs.GetHighScore());
		Assert.Equal(1, Find<QuestMaster>().current);
		Assert.Equal(1, prefs.GetControlType());
		Do("tap PlayButton", "tap ForwardSelection");
		// Car1 stays owned, so Select is offered.
		Assert.Contains("<SelectButton>", Screen);
	}
}

public class MessageBoxTests : Play
{
	[Fact]
	public void OkClosesItAndTheShopIsBack()
	{
		Home();
		// A pack purchase fails and opens the dialogue box; OK must return to the shop.
		Do("tap CounterBase", "tap iapPack2", "wait 0.034");
		Assert.StartsWith("[DialoguBox]", Screen);
		Do("tap OkButton");
		Assert.StartsWith("[IAPScreen]", Screen);
		Assert.DoesNotContain("[DialoguBox]", Screen);
		Do("tap BackButton");
		Assert.StartsWith("[HomeScreen]", Screen);
	}
}
