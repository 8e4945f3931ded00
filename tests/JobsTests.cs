/*
 * Plays the game through Host commands as a player would, then checks the printed screen and
 * PlayerData.instance. Most tests start from play(), which leaves a new game on the game panel
 * with Random seeded to 7 in a fresh save folder; a test that calls InitState first gets another
 * seed, and with it other talents or events. Expected texts are built from LocalizationManager
 * terms, so the tests follow the term file.
 */
using System.Linq;
using I2.Loc;
using Xunit;

public class JobsTests : GameTest
{
	[Fact]
	public void newGameGoesThroughTheOpeningToDayOne ()
	{
		Host host = new Host ();
		Assert.Contains ("subtitle: You are a prisoner.", host.run ("new"));
		Assert.Contains ("subtitle: The court gave you death.", host.run ("tap"));
		host.run ("tap");
		// The third tap's screen offers no skip, while the fourth does.
		Assert.DoesNotContain (" skip ", host.run ("tap"));
		Assert.Contains (" skip ", host.run ("tap"));
		string screen = host.run ("skip");
		Assert.Contains ("day: 1\nmoney: 100\n", screen);
		Assert.All (PlayerData.instance.genius.list, id => Assert.Contains (id + ": " + LocalizationManager.GetTermTranslation ("g_" + id), screen));
		// A command with nothing to click on the current screen is answered with "nothing to
		// click: " and the command itself.
		Assert.Equal ("nothing to click: trade", host.run ("trade"));
	}

	[Fact]
	public void drawCostsTenAndAlertsWithoutMoney ()
	{
		Host host = play ();
		// A draw costs 10: 100 becomes 90, and one card is added.
		Assert.Contains ("money: 90", host.run ("draw"));
		Assert.Equal (1, PlayerData.instance.inv.saveData.Sum ());
		PlayerData.instance.money = 0;
		Assert.Contains ("info: Not enough money.", host.run ("draw"));
	}

	[Fact]
	public void nextDayCostsHpAndWaterPaysABonusAndCanEndTheRun ()
	{
		Host host = play ();
		string screen = host.run ("next");
		Assert.Contains ("day: 2", screen);
		Assert.Contains ("tip: Daily pay +", screen);
		Assert.True (PlayerData.instance.hp < 100 && PlayerData.instance.water < 100);
		// At hp 1 the next day's cost kills the player, and the reason given is starving.
		PlayerData.instance.hp = 1;
		screen = host.run ("next");
		Assert.Contains ("== gameOverPanel ==", screen);
		Assert.Contains ("reason: You starved.", screen);
	}

	[Fact]
	public void fallingSickOnANewDayIsAlerted ()
	{
		// The test depends on seed 53 making the first new day bring sickness, so a change in how
		// many random numbers are drawn before that point can break it.
		UnityEngine.Random.InitState (53);
		Host host = play ();
		Assert.Contains ("info: You fell sick.", host.run ("next"));
		Assert.NotEqual (PlayerData.eDisease.normal, PlayerData.instance.disease);
	}

	[Fact]
	public void itemsRaiseTheirStatOrAlertWhenMissing ()
	{
		Host host = play ();
		PlayerData pd = PlayerData.instance;
		Assert.Contains ("info: No food.", host.run ("eat"));
		Assert.Contains ("info: No water.", host.run ("drink"));
		Assert.Contains ("info: No cigarettes.", host.run ("calm"));
		Assert.Contains ("info: You are not sick.", host.run ("treat"));
		pd.disease = PlayerData.eDisease.scurvy;
		Assert.Contains ("info: You need a Vitamin.", host.run ("treat"));
		pd.hp = pd.water = pd.mind = 50;
		// Id 11 treats scurvy and id 6 is Food. After eat, drink, calm and treat, all four are
		// used up.
		foreach (int id in new [] { 6, 7, 8, 11 }) {
			pd.inv.Add (id, 1);
		}
		host.run ("eat");
		host.run ("drink");
		host.run ("calm");
		Assert.Contains ("info: You are cured.", host.run ("treat"));
		Assert.True (pd.hp > 50 && pd.water > 50 && pd.mind > 50);
		Assert.Equal (0, pd.inv.saveData.Sum ());
		Assert.Contains ("health: Normal", host.run ("ok"));
	}

	[Fact]
	public void aBusinessmanTradesCardsForAnOffer ()
	{
		UnityEngine.Random.InitState (0);
		Host host = play ();
		Assert.True (PlayerData.instance.genius.isBussinessMan);
		host.run ("trade");
		// The first offer costs cards the player does not have. Then 99 of each of ids 0 to 4 are
		// enough to pay for it.
		Assert.Contains ("info: Not enough ", host.run ("buy 1"));
		for (int id = 0; id < 5; id++) {
			PlayerData.instance.inv.Add (id, 99);
		}
		Assert.Contains ("tip: Traded for ", host.run ("buy 1"));
		// Range(6, 6) covers ids 6 to 11, and exactly one of them is received.
		Assert.Equal (1, Enumerable.Range (6, 6).Sum (PlayerData.instance.inv.getCount));
	}

	[Fact]
	public void sellAtTodaysPriceAndSeeTomorrows ()
	{
		Host host = play ();
		PlayerData pd = PlayerData.instance;
		pd.inv.Add (6, 1);
		host.run ("sell");
		int price = pd.tradeSys.getPrice (6);
		Assert.Contains ("tip: Sold Food for " + price, host.run ("sell 1"));
		Assert.Equal (100 + price, pd.money);
		// The only Food has been sold, so row 1 no longer exists.
		Assert.Equal ("nothing to click: sell 1", host.run ("sell 1"));
		Assert.Contains ("tomorrow: Tomorrow: " + pd.tradeSys.getTomorrowPrice () [6], host.run ("tomorrow"));
	}

	[Fact]
	public void tappingATalentShowsItsDescription ()
	{
		Host host = play ();
		string id = PlayerData.instance.genius.list [0];
		// Genius rows count from 1, so "genius 1" picks list[0].
		Assert.Contains ("info: " + LocalizationManager.GetTermTranslation ("g_" + id + "_des"), host.run ("genius 1"));
	}
}
