/*
 * Calls PlayerData's rules directly on a fresh player from newPlayer(), with no host or screen,
 * and checks their return codes and the state they change. Death causes appear as dieReason codes:
 * 1 for hp, 2 for water, 3 for an SSR drawn while crazy, and 4 for day 365. Where randomness
 * matters, a test reseeds Random so that two players draw the same numbers.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;
using Xunit;

public class RulesTests : GameTest
{
	[Fact]
	public void drawCardCostsTenFailsWithoutMoneyAndAMadSSRDrawKills ()
	{
		PlayerData pd = newPlayer ();
		// A successful draw returns the card id, from 0 to 11.
		Assert.InRange (pd.drawCard (), 0, 11);
		Assert.Equal (90, pd.money);
		Assert.Equal (1, pd.inv.saveData.Sum ());
		pd.money = 9;
		// With 9 money the draw returns -1, takes no money and does not raise drawCount.
		Assert.Equal (-1, pd.drawCard ());
		Assert.Equal (9, pd.money);
		Assert.Equal (1, pd.drawCount);
		pd.money = 10;
		pd.mindState = PlayerData.eMindState.crazy;
		// Zeroing every weight except index 5 makes card 5 the only card that can be drawn.
		pd.cardWeight = new int[12];
		pd.cardWeight [5] = 1;
		Assert.Equal (-2, pd.drawCard ());
		Assert.True (pd.isDie);
		Assert.Equal (3, pd.dieReason);
	}

	[Fact]
	public void turnEndKillsByHpWaterAndExecutionDayAndSicknessCostsMore ()
	{
		PlayerData pd = newPlayer ();
		pd.hp = 1;
		Assert.Equal (-1, pd.turnEnd ());
		Assert.Equal (1, pd.dieReason);
		pd = newPlayer ();
		pd.water = 1;
		Assert.Equal (-1, pd.turnEnd ());
		Assert.Equal (2, pd.dieReason);
		pd = newPlayer ();
		pd.days = 365;
		Assert.Equal (-1, pd.turnEnd ());
		Assert.Equal (4, pd.dieReason);

		// Seed 3 is used twice, so the well player and the scurvy player get the same random
		// costs. The only difference between them is the disease, and it must cost more hp.
		UnityEngine.Random.InitState (3);
		pd = newPlayer ();
		Assert.True (pd.turnEnd () > 0);
		int wellCost = 100 - pd.hp;
		UnityEngine.Random.InitState (3);
		pd = newPlayer ();
		pd.disease = PlayerData.eDisease.scurvy;
		pd.turnEnd ();
		Assert.True (100 - pd.hp > wellCost);
	}

	[Fact]
	public void turnStartUsesFoodWaterCigaretteAndTheRightMedicine ()
	{
		PlayerData pd = newPlayer ();
		pd.hp = pd.water = pd.mind = 50;
		pd.disease = PlayerData.eDisease.scurvy;
		foreach (int id in new [] { 6, 7, 8, 9, 11 }) {
			pd.inv.Add (id, 1);
		}
		pd.turnStart ();
		// The scurvy medicine, 11, is used, while 9 is kept.
		Assert.Equal (new [] { 0, 0, 0, 1, 0 }, new [] { 6, 7, 8, 9, 11 }.Select (pd.inv.getCount));
		Assert.Equal (PlayerData.eDisease.normal, pd.disease);
		Assert.True (pd.hp > 50 && pd.water > 50 && pd.mind > 50);
	}

	[Fact]
	public void treatmentNeedsTheMedicineOfTheDisease ()
	{
		PlayerData pd = newPlayer ();
		Assert.Equal (0, pd.treatment ());
		pd.disease = PlayerData.eDisease.fever;
		// A missing medicine gives minus its id: fever needs 9, so the result is -9 and the
		// disease stays.
		Assert.Equal (-9, pd.treatment ());
		Assert.Equal (PlayerData.eDisease.fever, pd.disease);
		pd.inv.Add (9, 1);
		Assert.Equal (9, pd.treatment ());
		Assert.Equal (PlayerData.eDisease.normal, pd.disease);
		Assert.Equal (0, pd.inv.getCount (9));
	}

	[Fact]
	public void tradeCardPaysTheCountAndFailsWhenShort ()
	{
		PlayerData pd = newPlayer ();
		pd.inv.Add (0, 10);
		// Trading 10 of card 0 gives one card 6. The second call, with no card 0 left, returns
		// false and leaves the counts as they were.
		Assert.True (pd.tradeCard (0, 6, 10));
		Assert.False (pd.tradeCard (0, 6, 1));
		Assert.Equal (0, pd.inv.getCount (0));
		Assert.Equal (1, pd.inv.getCount (6));
	}

	[Fact]
	public void tradeSystemOffersThreeItemsAndKeepsPricesInBounds ()
	{
		PlayerData pd = newPlayer ();
		// 300 refreshes cover many random days. Each one must offer three ids from 6 to 11, with
		// today's and tomorrow's prices between 0.08 and 3.
		for (int day = 0; day < 300; day++) {
			pd.tradeSys.refresh ();
			Assert.Equal (3, pd.tradeSys.todayDealCardDc.Count);
			Assert.All (pd.tradeSys.todayDealCardDc.Keys, id => Assert.InRange (id, 6, 11));
			Assert.All (pd.tradeSys.todayPriceDc.Values.Concat (pd.tradeSys.tomorrowPriceDc.Values), p => Assert.InRange (p, 0.08f, 3f));
		}
	}

	[Fact]
	public void loadBringsBackWhatSaveWrote ()
	{
		PlayerData pd = newPlayer ();
		pd.drawCard ();
		pd.turnEnd ();
		pd.disease = PlayerData.eDisease.infected;
		pd.tempFatesand = 1.5f;
		pd.save ();
		PlayerData.createNewPlayer ();
		PlayerData loaded = PlayerData.instance;
		loaded.load ();
		Assert.Equal ((pd.money, pd.hp, pd.days, pd.water, pd.mind, pd.drawCount, pd.disease, pd.tempFatesand),
			(loaded.money, loaded.hp, loaded.days, loaded.water, loaded.mind, loaded.drawCount, loaded.disease, loaded.tempFatesand));
		Assert.Equal (pd.genius.list, loaded.genius.list);
		Assert.Equal (pd.inv.saveData, loaded.inv.saveData);
		// Default JsonSerializer options write only public properties, so only those parts of
		// tradeSys are compared.
		Assert.Equal (JsonSerializer.Serialize (pd.tradeSys), JsonSerializer.Serialize (loaded.tradeSys));
	}

	[Fact]
	public void geniusRestoredFromItsListHasTheSameEffects ()
	{
		// IncludeFields brings GeniusDc's public fields into the comparison. A GeniusDc rebuilt
		// from a copy of the list must serialize the same as one drawn at random.
		JsonSerializerOptions fields = new JsonSerializerOptions { IncludeFields = true };
		for (int i = 0; i < 30; i++) {
			GeniusDc drawn = new GeniusDc ();
			Assert.Equal (3, drawn.list.Distinct ().Count ());
			Assert.Equal (JsonSerializer.Serialize (drawn, fields), JsonSerializer.Serialize (new GeniusDc (new List<string> (drawn.list)), fields));
		}
	}
}
