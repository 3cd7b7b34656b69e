/*
 * Screen-flow tests that press buttons and the back key and then check which panel is on top.
 */
using Xunit;

public class BackKeyRules : RulePlay
{
	[Fact]
	public void QuestsMoreGamesAndTheShopGiveTheBackKeyBackToHome()
	{
		Home();
		foreach (string opener in new[] { "QuestButton", "MoreGamesButton", "CounterBase" })
		{
			// Back from each opened screen returns home. Back at home opens the quit confirmation,
			// and a further back closes it.
			Do("tap " + opener, "back");
			Assert.StartsWith("[HomeScreen]", Screen);
			Do("back");
			Assert.StartsWith("[Confirm]", Screen);
			Do("back");
			Assert.StartsWith("[HomeScreen]", Screen);
		}
	}

	[Fact]
	public void ShopGoesBackToTheScreenItWasOpenedFrom()
	{
		Home();
		// The shop is opened from the level mode, level selection and quests screens in turn, and
		// back must return to whichever one opened it.
		Do("tap PlayButton", "tap SelectButton", "tap lsCountryLevelButton", "tap CounterBase", "back");
		Assert.StartsWith("[LevelModeScreen]", Screen);
		Do("back", "tap CounterBase", "back");
		Assert.StartsWith("[LevelSelectionScreen]", Screen);
		Do("back", "back", "tap QuestButton", "tap CounterBase", "back");
		Assert.StartsWith("[QuestsScreen]", Screen);
		Do("back");
		Assert.StartsWith("[HomeScreen]", Screen);
		Assert.DoesNotContain("[IAPScreen]", Screen);
	}
}

public class ConfirmationRules : RulePlay
{
	[Fact]
	public void YesOnNoCoinsOpensTheShopEvenFromTheCityButton()
	{
		Home();
		Prefs.SetCoinBalance(300);
		// With 300 coins, the city level cannot be bought. Tapping Yes opens the shop instead of
		// unlocking the level or spending coins.
		Do("tap PlayButton", "tap SelectButton", "tap lsCityLevelButton");
		Assert.StartsWith("[Confirm]\n  \"No Coins?\"", Screen);
		Do("tap YesButton");
		Assert.StartsWith("[IAPScreen]", Screen);
		Assert.False(Prefs.GetLevelUnlockState(1));
		Assert.Equal(300, Prefs.GetCoinBalance());
	}

	[Fact]
	public void NoGoesBackAndTheReusedDialogShowsAPriceOnlyForUnlocks()
	{
		Home();
		Prefs.SetCoinBalance(1000);
		// Car 1's unlock dialog shows a price of 200. Choosing No spends nothing.
		Do("tap PlayButton", "tap ForwardSelection", "tap UnlockButton");
		Assert.StartsWith("[Confirm]\n  \"Unlock?\"", Top);
		Assert.Contains("\"200\"", Top);
		Do("tap NoButton");
		Assert.StartsWith("[GarageScreen]", Screen);
		Assert.False(Prefs.GetCarUnlockState(1));
		Assert.Equal(1000, Prefs.GetCoinBalance());
		Do("back", "back");
		// The quit prompt uses the same dialog, so it must not still show the 200 left over from
		// the unlock.
		Assert.StartsWith("[Confirm]\n  \"Quit?\"", Top);
		Assert.DoesNotContain("200", Top);
	}
}
