/*
 * Checks that a name, avatar and balances saved through SaveSelfPlayer come back at the next
 * start, with all widgets rebuilt. The first start shows an empty name and 500 coins, which the
 * test changes before saving.
 */
using ru.evrevex.spades.models;
using Xunit;

/// <summary>The profile through MainGameController's SaveSelfPlayer and the next launch's Init.</summary>
public class ProfileTests
{
	[Fact]
	public void Profile_SavedThenLoadedAtNextLaunch_WithItsWidgets()
	{
		var c = TestScene.Start();
		Assert.Equal(string.Empty, c.selfPlayer.Name);
		Assert.Equal(500, ((BalanceWidget)c.selfPlayer.Widgets[WidgetTypes.BALANCE_COINS]).Count);
		c.selfPlayer.Name = "Ann";
		c.selfPlayer.Avatar = "ann.png";
		// Balances change through the widget's refresh command, not by setting Count.
		c.selfPlayer.Widgets[WidgetTypes.BALANCE_COINS].Do("refresh", 777);
		c.selfPlayer.Widgets[WidgetTypes.BALANCE_DIAMONDS].Do("refresh", 3);
		c.SaveSelfPlayer();
		// The widgets keep their own entries; the profile holds the player alone.
		Assert.DoesNotContain("Widgets", UnityEngine.PlayerPrefs.GetString("saved_player_profile"));

		// keepProfile: true starts again without clearing what was saved, acting as the next
		// launch.
		c = TestScene.Start(keepProfile: true);
		var p = Assert.IsType<SelfPlayer>(c.selfPlayer);
		Assert.Equal(("Ann", "ann.png", PlayerTypes.SELF), (p.Name, p.Avatar, p.PlayerType));
		Assert.Equal(777, ((BalanceWidget)p.Widgets[WidgetTypes.BALANCE_COINS]).Count);
		Assert.Equal(3, ((BalanceWidget)p.Widgets[WidgetTypes.BALANCE_DIAMONDS]).Count);
		// All 12 widgets are rebuilt, not only the two balances that were set.
		Assert.Equal(12, p.Widgets.Count);
		Assert.IsType<LevelWidget>(p.Widgets[WidgetTypes.LEVEL]);
		Assert.IsType<RewardsWidget>(p.Widgets[WidgetTypes.REWARD_CUPS]);
	}
}
