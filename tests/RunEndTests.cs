/*
 * Ends runs through Host commands: death on the game-over panel, revival, the purchase dialog, a
 * win by the hundredth SSR, continuing a saved run and the run history. GData.money holds the fate
 * sand that a run earns and a revival spends.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class RunEndTests : GameTest
{
	/// <summary>
	/// Starting hp 1 makes the first "next" kill the player by starving on day 2.
	/// </summary>
	static Host dead ()
	{
		Host host = play ();
		PlayerData.instance.hp = 1;
		host.run ("next");
		return host;
	}

	[Fact]
	public void gameOverShowsTheRunAndClosesToATitleWithoutContinue ()
	{
		Host host = play ();
		host.run ("pause");
		PlayerData.instance.hp = 1;
		string screen = host.run ("next");
		// A death on day 2 with no draws earns 1.0 fate sand toward the 60 that a revival needs.
		Assert.Contains ("comic: die2\nreason: You starved.\ndays: 2 days\ndraws: 0 draws\nssr: 0 SSR cards\nrate: 0%\nearned: Fate sand +1.0\nfatesand: 1.0/60", screen);
		Assert.Equal (1f, GData.money);
		// After a death the title panel offers no continue.
		Assert.Equal ("== titlePanel ==\n> new wait pause quit", host.run ("close"));
	}

	[Fact]
	public void reviveCostsSixtyFateSand ()
	{
		Host host = dead ();
		Assert.Contains ("== gameOverPanel ==", host.run ("revive"));
		// 1 plus 60 is 61, and the revival spends 60, leaving 1. The run comes back on day 2 with
		// full stats.
		GData.addMoney (60f);
		string screen = host.run ("revive");
		Assert.Contains ("== gamePanel ==\nday: 2\nmoney: ", screen);
		Assert.Contains ("hp: 100\nwater: 100\nmind: 100\n", screen);
		Assert.Equal (1f, GData.money);
	}

	[Fact]
	public void iapShowsThePurchaseDialogAndCloseHidesIt ()
	{
		Host host = dead ();
		Assert.Contains ("info: Fate sand packs are not on sale.", host.run ("iap"));
		string screen = host.run ("close");
		Assert.Contains ("== gameOverPanel ==", screen);
		Assert.DoesNotContain ("info:", screen);
	}

	[Fact]
	public void theHundredthSSRWins ()
	{
		Host host = play ();
		// 99 SSR cards in stock, plus a forced draw of card 5, make 100.
		PlayerData.instance.inv.Add (5, 99);
		PlayerData.instance.cardWeight = new int[12];
		PlayerData.instance.cardWeight [5] = 1;
		Assert.Contains ("SSRTip: SSR!", host.run ("draw"));
		// The win panel appears only after "wait" lets time pass.
		Assert.Contains ("== WinPanel ==\ndays: 1 days\nssr: 100 SSR cards", host.run ("wait"));
		Assert.False (GData.newUser);
		Assert.Contains ("== titlePanel ==", host.run ("close"));
	}

	[Fact]
	public void continueBringsBackTheSavedRun ()
	{
		Host host = play ();
		host.run ("draw");
		host.run ("next");
		host.run ("quit");
		PlayerData pd = PlayerData.instance;
		host = new Host ();
		Assert.Contains ("> new continue", host.screen ());
		string screen = host.run ("continue");
		PlayerData loaded = PlayerData.instance;
		Assert.NotSame (pd, loaded);
		Assert.Contains ("day: 2\nmoney: " + pd.money + "\n", screen);
		Assert.Equal (pd.genius.list, loaded.genius.list);
		Assert.Equal (pd.inv.saveData, loaded.inv.saveData);
	}

	[Fact]
	public void aFinishedRunIsReadBackFromTheHistory ()
	{
		Host host = dead ();
		// Clearing the in-memory list shows that "new" reads the finished run back from the saved
		// history.
		PlayerData.historyList = null;
		host.run ("close");
		host.run ("new");
		Assert.Equal (new [] { "1_2_0_0" }, PlayerData.historyList);
	}
}
