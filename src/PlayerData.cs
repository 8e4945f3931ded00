/*
 * Tracks one survivor's money, health, water, mind, disease and card inventory through a daily
 * card-drawing loop, with a price-and-trade market in TradeSystem. A single lazily created
 * PlayerData is reached through PlayerData.instance. A run starts with createInit, or with load
 * when a save exists; both end in init, which derives the cost ranges and adjusts the card weights
 * from genius and FateGearData. Each day turnStart spends inventory cards, drawCard may be called
 * repeatedly, and turnEnd drains stats, rolls disease and death, advances the market and pays the
 * daily bonus. All game state is written to and read back from ES2 files under fixed keys, and
 * deaths are appended to a separate history file.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using com.quanera.tools;

public class PlayerData
{
	/// <summary>
	/// Values are saved and loaded as their int codes, so reordering members changes the meaning of
	/// existing save data; turnEnd picks a new disease with Random.Range(1, 4), which yields only
	/// codes 1 to 3 and never normal.
	/// </summary>
	public enum eDisease
	{
		normal,
		fever,
		scurvy,
		infected
	}
	/// <summary>
	/// Derived from mind by checkMind and never saved; load rebuilds it from mind.
	/// </summary>
	public enum eMindState
	{
		normal,
		depress,
		crazy
	}
	/// <summary>
	/// Message type dispatched by turnEnd when the player catches a disease, with the new disease
	/// code as payload.
	/// </summary>
	public const string SICK = "PlayerData_Sick";
	public int money, hp, days, water, mind, drawCount;
	public eDisease disease;
	public eMindState mindState;
	/// <summary>
	/// Each Vector2 here is a float range used as (min, max) in Random.Range and truncated to int;
	/// init fills them, so they are zero until it runs.
	/// </summary>
	private Vector2 costHp;
	private Vector2 costWater;
	private Vector2 costMind;
	private Vector2 eatHp;
	private Vector2 eatWater;
	private Vector2 eatMind;
	private Vector2 regMind;
	/// <summary>
	/// Probabilities passed to Utils.roll; the three perSick values are overwritten by checkDisease
	/// before every draw and every turn end.
	/// </summary>
	private float perDisease;
	private float perMindReduce;
	private float perDiseaseDueToMind;
	private float perCrazyDie;
	private float perSickCostHp;
	private float perSickCostWater;
	private float perSickRollMind;
	/// <summary>
	/// Relative draw weights indexed by card id; they sum to 500, so getChance would report index 0
	/// as 168/500 = 33.60%. Each instance starts from these defaults, and increaseCardWeight
	/// changes them in place.
	/// </summary>
	public int[] cardWeight = new int[] { 168, 97, 65, 48, 32, 5, 29, 29, 5, 5, 5, 12 };
	/// <summary>
	/// Filled by getChance with formatted percentage strings, one per cardWeight index.
	/// </summary>
	public string[] chanceAry = new string[12];
	public Inv inv;
	public GeniusDc genius;

	public TradeSystem tradeSys;
	public bool isDie;
	/// <summary>
	/// Set by die: 0 crazy roll at turn end, 1 hp at or below zero, 2 water at or below zero, 3
	/// drawing card 5 while crazy, 4 passing day 365.
	/// </summary>
	public int dieReason;

	/// <summary>
	/// Shared by all instances and reloaded from history.txt by every constructor; writeHistory
	/// needs loadHistory to have run first, or the list is null.
	/// </summary>
	public static List<string> historyList;
	private ES2Writer writer;
	private MsgDispatcher _dispatcher;
    /// <summary>
    /// The dispatcher is created fresh, so listeners attached to a replaced instance are not
    /// carried over.
    /// </summary>
    public PlayerData()
    {
        _dispatcher = new MsgDispatcher();
        loadHistory();
    }

    public MsgDispatcher dispatcher
    {
        get
        {
            return _dispatcher;
        }
    }
    //私有原始值
    private static PlayerData _instance;

    /// <summary>
    /// Backing value for tempFatesand, increased on every card-5 draw and saved under the key
    /// "tempRmoney".
    /// </summary>
    private float tempRmoney;

    //公开访问器
    public static PlayerData instance
    {
        get
        {
            // Lazy creation only builds the object; createInit or load must still run before
            // stats, inventory or trade are usable.
            if (_instance == null)
            {
                _instance = new PlayerData();
            }
            return _instance;
        }
    }

    /// <summary>
    /// Removes all listeners from the old instance before replacing it, so handlers on the
    /// discarded dispatcher cannot fire for the new player.
    /// </summary>
    public static void createNewPlayer()
    {
        if (_instance != null)
        {
            _instance.dispatcher.removeAll();
            _instance = null;
        }
        _instance = new PlayerData();
    }

	public float tempFatesand
	{
		get
		{
			return tempRmoney;
		}

		set
		{
			tempRmoney = value;
		}
	}
	/// <summary>
	/// 存檔
	/// </summary>
	public void save()
	{
		// Keys written here must match those read in load. mindState, isDie and dieReason are not
		// saved; load recomputes mindState and init clears isDie.
		writer = ES2Writer.Create("playerData.txt");
		writer.Write(money, "money");
		writer.Write(hp, "hp");
		writer.Write(days, "days");
		writer.Write(water, "water");
		writer.Write(mind, "mind");
		writer.Write((int)disease, "disease");
		writer.Write(drawCount, "drawcount");
		writer.Write(tempRmoney, "tempRmoney");
		Debug.Log(disease.ToString() + (int)disease);
		writer.Write(genius.list, "genius");
		writer.Write(inv.saveData, "inv");
		writer.Write(tradeSys.todayDealCardDc, "tradeSys_dealDc");
		writer.Write(tradeSys.todayPriceDc, "tradeSys_priceDc");
		writer.Write(tradeSys.todayTradeDc, "tradeSys_tradeDc");
		writer.Write(tradeSys.cardToFoodDc, "tradeSys_foodMapDc");
		writer.Write(tradeSys.tomorrowPriceDc, "tradeSys_tomorrow_priceDc");
		writer.Save();
		writer.Dispose();
	}

	/// <summary>
	/// Only checks for the file; it does not validate its contents.
	/// </summary>
	public bool hasSaveData()
	{
		return ES2.Exists("playerData.txt");
	}
	/// <summary>
	/// 讀檔
	/// </summary>
	public void load()
	{
		// With no save file, nothing changes and the current state stays as it was.
		if (ES2.Exists("playerData.txt"))
		{
			ES2Reader reader = ES2Reader.Create("playerData.txt");

			// genius must be restored before init runs, because init reads its bonuses to build
			// the cost ranges and card weights.
			genius = new GeniusDc(reader.ReadList<string>("genius"));
			inv = new Inv(reader.ReadList<int>("inv"));

			money = reader.Read<int>("money");
			hp = reader.Read<int>("hp");
			days = reader.Read<int>("days");
			water = reader.Read<int>("water");
			mind = reader.Read<int>("mind");
			drawCount = reader.Read<int>("drawcount");
			disease = (eDisease)reader.Read<int>("disease");
			tempRmoney = reader.Read<float>("tempRmoney");
			// Passing true skips the random price generation, since every dictionary is replaced
			// by the saved copy right after.
			tradeSys = new TradeSystem(true);
			tradeSys.todayDealCardDc = reader.ReadDictionary<int, string>("tradeSys_dealDc");
			tradeSys.todayPriceDc = reader.ReadDictionary<int, float>("tradeSys_priceDc");
			tradeSys.todayTradeDc = reader.ReadDictionary<int, int>("tradeSys_tradeDc");
			tradeSys.cardToFoodDc = reader.ReadDictionary<int, int>("tradeSys_foodMapDc");
			tradeSys.tomorrowPriceDc = reader.ReadDictionary<int, float>("tradeSys_tomorrow_priceDc");
			reader.Dispose();
			
			// init resets isDie and re-applies the genius and fate weight bonuses; checkMind then
			// restores mindState, which was not saved.
			init();
			checkMind();
		}
	}

	/// <summary>
	/// Must run while inv is still set, because the history record counts card 5 in the inventory.
	/// </summary>
	public void delData()
	{
		if (ES2.Exists("playerData.txt"))
		{
			ES2.Delete("playerData.txt");
		}
		// Appends the run summary before the global death counter and best day are updated.
		writeHistory(dieReason, days, drawCount, inv.getCount(5));
		GData.deadCount++;
		GData.updateMaxDay(days);
	}
	
	/// <summary>
	/// Each record is "dieType_days_drawCount_SSRCount", for example "1_42_130_3", and the whole
	/// list is rewritten to history.txt every time.
	/// </summary>
	public static void writeHistory(int dieType, int days, int drawCount, int SSRCount)
	{
		historyList.Add(dieType + "_" + days + "_" + drawCount + "_" + SSRCount);
		ES2Writer historyWriter = ES2Writer.Create("history.txt");
		historyWriter.Write(historyList, "history");
		historyWriter.Save();
		historyWriter.Dispose();
	}

	/// <summary>
	/// Starts from an empty list so a missing history file leaves historyList empty rather than
	/// null.
	/// </summary>
	public static void loadHistory()
	{
		historyList = new List<string>();
		if (ES2.Exists("history.txt"))
		{
			ES2Reader reader = ES2Reader.Create("history.txt");
			historyList = reader.ReadList<string>("history");
			reader.Dispose();
		}
	}
	/// <summary>
	/// 重置(創建新遊戲)
	/// </summary>
	public void createInit()
	{
		// Fields are set before the TradeSystem is built because its constructor reads
		// PlayerData.instance.days and genius to size the first trade offers.
		genius = new GeniusDc();
		money = 100;
		hp = 100;
		days = 1;
		water = 100;
		mind = 100;
		drawCount = 0;
		disease = eDisease.normal;
		inv = new Inv(null);
		tradeSys = new TradeSystem(false);
		init();
	}
	/// <summary>
	/// 初始化
	/// </summary>
	private void init()
	{
		// With zero genius bonuses, hp drain per turn is 7 to 12 and water drain is 8 to 11,
		// before disease multipliers.
		costHp = new Vector2(7 + genius.hpcost, 12 + genius.hpcost);
		costWater = new Vector2(8 + genius.watercost, 11 + genius.watercost);
		costMind = new Vector2(2, 5);
		regMind = new Vector2(8, 10);

		perDisease = 0.06f + genius.sickNum;
		perMindReduce = 0.4f + genius.mindChance;
		perDiseaseDueToMind = 0.1f;
		perCrazyDie = 0.2f;
		perSickCostHp = 1.5f;
		perSickCostWater = 1.5f;
		perSickRollMind = .1f;
		eatHp = new Vector2(5, 9);
		eatWater = new Vector2(6, 10);
		eatMind = new Vector2(9, 10);

		isDie = false;


		// Card 5 and cards 6 to 11 gain weight from genius and FateGearData, and
		// increaseCardWeight takes the same amount out of the lower cards 0 to 4.
		increaseCardWeight(5, genius.ssrChance + FateGearData.fateData.ssr);
		increaseCardWeight(6, genius.foodChance + genius.surviveCardChance + FateGearData.fateData.food);
		increaseCardWeight(7, genius.waterChance + genius.surviveCardChance + FateGearData.fateData.water);
		increaseCardWeight(8, genius.medicChance + FateGearData.fateData.medic);
		increaseCardWeight(9, genius.medicChance + FateGearData.fateData.medic);
		increaseCardWeight(10, genius.medicChance + FateGearData.fateData.medic);
		increaseCardWeight(11, genius.medicChance + genius.surviveCardChance + FateGearData.fateData.medic);


		Debug.Log(FateGearData.fateData.toString());
	}
	/// <summary>
	/// 復活(設定)
	/// </summary>
	/// <param name="addMoney"></param>
	public void resurrection(int addMoney)
	{
		// Restores all three stats to 100, clears disease and mind state, adds the given money and
		// saves right away.
		hp = 100;
		water = 100;
		mind = 100;
		mindState = eMindState.normal;
		disease = eDisease.normal;
		isDie = false;
		money += addMoney;
		save();
	}
	/// <summary>
	/// 抽卡
	/// </summary>
	public int drawCard()
	{
		// A draw costs 10 money; below that it returns -1 without drawing. In the normal path the
		// drawn card id is returned, and -2 means death from drawing card 5 while crazy.
		if (money - 10 < 0)
		{
			Debug.Log("没钱了!!!!");
			return -1;
		}
		money -= 10;
		// Refreshes the perSick multipliers so the mind-loss chance below matches the current
		// disease.
		checkDisease();
		int card = Utils.rollWeight(cardWeight);
		drawCount++;
		GData.drawCount++;
		// Card 5 grants a tenth of the fate earnMoney as fatesand; when not crazy it also restores
		// 8 to 10 mind, capped at 100.
		if (card == 5)//SSR
		{
			GData.ssrCount++;
			float fatesand = FateGearData.fateData.earnMoney / 10f;
			tempRmoney += fatesand;
			GData.addMoney(fatesand);
			// The card is added to the inventory before die, so delData's history record counts
			// it.
			if (mindState == eMindState.crazy)
			{
				inv.Add(card, 1);
				die(3);
				return -2;
			}

			mind += (int)Random.Range(regMind.x, regMind.y);
			if (mind > 100)
			{
				mind = 100;
			}
		}
		else if (card < 5)
		{
			// Cards 0 to 4 may cost mind. The chance is perMindReduce plus the disease bonus, and
			// it doubles when water or hp is below 50; with the base 0.4 and fever's 0.1 that is
			// 0.5, or 1.0 when doubled.
			if (water < 50 || hp < 50)
			{
				if (Utils.roll((perMindReduce + perSickRollMind) * 2))
				{
					mind -= (int)Random.Range(costMind.x, costMind.y);
					// An infected player loses an extra half roll of the 2-to-5 mind cost,
					// truncated, so 2 or 3 more mind becomes 1.
					if (disease == eDisease.infected)
					{
						int curr = (int)Random.Range(costMind.x, costMind.y);
						curr = curr / 2;
						mind -= curr;
					}
				}
			}
			else
			{
				if (Utils.roll(perMindReduce + perSickRollMind))
				{
					mind -= (int)Random.Range(costMind.x, costMind.y);
					if (disease == eDisease.infected)
					{
						int curr = (int)Random.Range(costMind.x, costMind.y);
						curr = curr / 2;
						mind -= curr;
					}
				}
			}

			// Mind is floored at 0 here; card 5 caps it at 100, and cards 6 to 11 leave it
			// unchanged.
			if (mind < 0)
			{
				mind = 0;
			}
		}

		checkMind();

		// A -1 from the weighted roll is only logged and is returned to the caller.
		if (card != -1)
		{
			inv.Add(card, 1);
		}
		else
		{
			Debug.LogError("Just delete this game.");
		}
		return card;
	}
	/// <summary>
	/// 賣掉卡片
	/// </summary>
	public void sellCard(int id, int num = 1)
	{
		// Money is paid only if the inventory held enough cards, at today's price per card from
		// tradeSys.getPrice.
		if(inv.consume(id,num)){
			money += tradeSys.getPrice(id) * num;
		}
	}
	/// <summary>
	/// 交易卡片
	/// </summary>
	/// <param name="aID"></param>
	public bool tradeCard(int aID, int bID, int aNum)
	{
		// The swap itself and its rules are handled by inv.tradeCard; this only logs and passes on
		// the result.
		if (inv.tradeCard(aID, bID,aNum))
		{
			Debug.Log("换掉一张" + CardData.getInfo(bID) +"卡");
			return true;
		}
		return false;
	}
	/// <summary>
	/// 檢查精神狀態
	/// </summary>
	private void checkMind()
	{
		// Thresholds: below 30 is crazy, 30 to 59 is depress, 60 and above is normal; for example,
		// mind 45 gives depress.
		if (mind >= 30 && mind < 60)
		{
			mindState = eMindState.depress;
		}
		else if (mind < 30)
		{
			mindState = eMindState.crazy;
		}
		else
		{
			mindState = eMindState.normal;
		}
	}
	/// <summary>
	/// 檢查疾病狀態
	/// </summary>
	private void checkDisease()
	{
		// Fever scales water loss by 1.5 and scurvy scales hp loss by 1.5, while infection raises
		// both by 1.2 and adds 0.4 to the mind-loss chance.
		if (disease == eDisease.fever)
		{
			perSickCostWater = 1.5f;
            perSickCostHp = 1f;
            perSickRollMind = .1f;
		}
		else if (disease == eDisease.scurvy)
		{
			perSickCostWater = 1f;
            perSickCostHp = 1.5f;
            perSickRollMind = .1f;
		}
		else if (disease == eDisease.infected)
		{
			perSickCostWater = 1.2f;
			perSickCostHp = 1.2f;
			perSickRollMind = .4f;
		}
		else
		{
			perSickCostWater = 1f;
			perSickCostHp = 1f;
			perSickRollMind = 0;
		}
	}

	/// <summary>
	/// Returns the day's money bonus, or -1 when the player died or the run ended this turn.
	/// </summary>
	public int turnEnd()
	{
		checkDisease();

        // Example: with scurvy and a rolled cost of 10.0, hp drops by 15. A disease caught later
        // in this turn only takes effect on the next call.
        hp -= (int)((Random.Range(costHp.x, costHp.y)) * perSickCostHp);
        days++;
        water -= (int)(Random.Range(costWater.x, costWater.y) * perSickCostWater);

        // Any disease turns the daily mind regeneration of 8 to 10 into a loss of the same size.
        if (disease == eDisease.normal)
		{
			mind += (int)Random.Range(regMind.x, regMind.y);
			if (mind > 100)
			{
				mind = 100;
			}
		}
		else
		{
			mind -= (int)Random.Range(regMind.x, regMind.y);
			if (mind < 0)
			{
				mind = 0;
			}
		}
		checkMind();
			
		// Only a healthy player can catch a disease. The chance is 0.06 plus the genius bonus, and
		// a depressed or crazy mind adds 0.1.
		if (disease == eDisease.normal)
		{
			if (mindState == eMindState.depress || mindState == eMindState.crazy)
			{
				if (Utils.roll(perDisease + perDiseaseDueToMind))
				{
					disease = (eDisease)(Random.Range(1, 4));
					dispatcher.dispatch(new Message(SICK, this, (int)disease));
				}
			}
			else
			{
				if (Utils.roll(perDisease))
				{
					disease = (eDisease)(Random.Range(1, 4));
					dispatcher.dispatch(new Message(SICK, this, (int)disease));
				}
			}
		}

		// Death checks run in order, so starvation wins over thirst and both win over the crazy
		// roll.
		if (hp <= 0)
		{
			die(1);
			return -1;
		}
		if (water <= 0)
		{
			die(2);
			return -1;
		}
		if (mindState == eMindState.crazy)
		{
			if (Utils.roll(perCrazyDie))
			{
				die(0);
				return - 1;
			}
		}

		// days was already incremented, so the run ends when days reaches 366, that is, after day
		// 365 has been played.
		if ((instance.days - 1) == 365)
		{
			//通关
			die(4);
			return -1;
		}
        
		// Moves tomorrow's prices into today and rolls new trade offers, so the market changes
		// only on turns that were survived.
		tradeSys.refresh();

		return dailyBonus();
	}

	public void turnStart()
	{
		#region 消耗背包物品
		// Up to two card-6 items are eaten while hp is below 90, each restoring costHp.x + 1 to
		// costHp.y. Unlike eatFood, these gains are not capped at 100, and the water block below
		// works the same way with card 7.
		if (hp < 90)
		{
			if (inv.consume(6, 1))
			{
				hp += (int)(Random.Range(costHp.x + 1, costHp.y));
			}
		}
		if (hp < 90)
		{
			if (inv.consume(6, 1))
			{
				hp += (int)(Random.Range(costHp.x + 1, costHp.y));
			}
		}
		if (water < 90)
		{
			if (inv.consume(7, 1))
			{
				water += (int)(Random.Range(costWater.x + 1, costWater.y));
			}
		}
		if (water < 90)
		{
			if (inv.consume(7, 1))
			{
				water += (int)(Random.Range(costWater.x + 1, costWater.y));
			}
		}
		eatMindMedic();

		// Each disease is cured by its own card: fever by 9, scurvy by 8, infection by 10.
		if (disease == eDisease.fever)
		{
			if (inv.consume(9, 1))
			{
				Debug.Log("治疗发烧");
				disease = eDisease.normal;
			}
		}
		else if (disease == eDisease.scurvy)
		{
			if (inv.consume(8, 1))
			{
				Debug.Log("治疗坏血病");
				disease = eDisease.normal;
			}
		}
		else if (disease == eDisease.infected)
		{
			if (inv.consume(10, 1))
			{
				Debug.Log("治疗感染");
				disease = eDisease.normal;
			}
		}
		#endregion
	}
	/// <summary>
	/// 吃食物
	/// </summary>
	/// <returns></returns>
	public bool eatFood()
	{
		// Manual eating uses the eatHp range of 5 to 9 and caps hp at 100.
		if (inv.consume(6, 1))
		{
			hp += (int)(Random.Range(eatHp.x, eatHp.y));

			if (hp > 100)
			{
				hp = 100;
			}
			return true;
		}
		return false;
	}
	/// <summary>
	/// 喝水
	/// </summary>
	/// <returns></returns>
	public bool drinkWater()
	{
		if (inv.consume(7, 1))
		{
			water += (int)(Random.Range(eatWater.x, eatWater.y));

			if (water > 100)
			{
				water = 100;
			}
			return true;
		}
		return false;
	}
	/// <summary>
	/// 抽烟冷静下來
	/// </summary>
	/// <returns></returns>
	public bool calmDown()
	{
		// Uses card 11 and updates mindState right away, so the new mood is visible before the
		// next draw or turn end.
		if (inv.consume(11, 1))
		{
			mind += (int)(Random.Range(eatMind.x, eatMind.y));

			if (mind > 100)
			{
				mind = 100;
			}

			checkMind();
			return true;
		}
		return false;
	}
	/// <summary>
	/// 治疗(吃药)
	/// </summary>
	/// <returns></returns>
	public int treatment()
	{
		// Returns the id of the medicine used on success, the negated id when that card is
		// missing, and 0 when healthy.
		if (disease != eDisease.normal)
		{
			if (disease == eDisease.fever)
			{
				if (inv.consume(9, 1))
				{
					Debug.Log("治疗发烧");
					disease = eDisease.normal;
					return 9;
				}
				return -9;
			}
			else if (disease == eDisease.scurvy)
			{
				if (inv.consume(8, 1))
				{
					Debug.Log("治疗坏血病");
					disease = eDisease.normal;
					return 8;
				}
				return -8;
			}
			else if (disease == eDisease.infected)
			{
				if (inv.consume(10, 1))
				{
					Debug.Log("治疗感染");
					disease = eDisease.normal;
					return 10;
				}
				return -10;
			}
		}
		else
		{
			return 0;
		}
		return 0;
	}
	/// <summary>
	/// 自動吃藥，回精神
	/// </summary>
	public void eatMindMedic()
	{
		// Applied once per turnStart below 90 mind; unlike calmDown it neither caps mind nor calls
		// checkMind.
		if (mind < 90)
		{
			if (inv.consume(11, 1))
			{
				mind += (int)(Random.Range(regMind.x + 1, regMind.y));
			}
		}
	}
	/// <summary>
	/// 死亡
	/// </summary>
	/// <param name="reason"></param>
	public void die(int reason)
	{
		// Only records the reason and sets isDie; saving, history and the save-file deletion are
		// left to delData.
		dieReason = reason;
		if (reason == 0)
		{
			Debug.LogError("发狂而死:" + days);
		}
		else if (reason == 1)
		{
			Debug.LogError("饿死:" + days);
		}
		else if (reason == 2)
		{
			Debug.LogError("渴死:" + days);
		}
		else if (reason == 3)
		{
			Debug.LogError("情绪起伏太大:" + days);
		}
		else if (reason == 4)
		{
			Debug.LogError("行刑日:" + days);
		}

		isDie = true;

    }
    /// <summary>
    /// 每日固定金額收入.
    /// </summary>
    public int dailyBonus()
    {
        // The int overload of Random.Range excludes its maximum, so the base bonus is 72 to 111
        // before genius.moneyBonus.
        int bonus = Random.Range(72, 112) + genius.moneyBonus;
        money += bonus;
        return bonus;
    }

	/// <summary>
	/// 發生機率測試
	/// </summary>
	public void getChance()
	{
		// The first pass totals the weights so each card's share can be written as a percentage
		// with two decimals.
		int sum = 0;
		for (int i = 0; i < cardWeight.Length; i++)
		{
			sum += cardWeight[i];
		}
		string str = string.Empty;
		for (int i = 0; i < cardWeight.Length; i++)
		{
			string curr = CardData.getInfo(i) + ": ";

			string chanceStr = ((float)cardWeight[i] / sum * 100f).ToString("F2") + '%';
			curr += chanceStr;
			str += curr + "\n";
			chanceAry[i] = chanceStr;
		}
		Debug.Log(str);
	}
	/// <summary>
	/// 增加卡片權重
	/// </summary>
	/// <param name="cardID"></param>
	/// <param name="value"></param>
	public void increaseCardWeight(int cardID, int value)
	{
		// A negative value lowers the weight but never below 0. The same amount is then taken from
		// the first of cards 0 to 4 still above a third of its starting weight.
		cardWeight[cardID] += value;
		if (cardWeight[cardID] < 0)
		{
			cardWeight[cardID] = 0;
		}
		// Example: adding 10 to card 5 raises it from 5 to 15 and lowers card 0 from 168 to 158,
		// because 168 is above 168 × 0.33 = 55.44.
		if (cardWeight[0] > 168 * 0.33f)
		{
			cardWeight[0] -= value;
		}
		else if (cardWeight[1] > 97 * 0.33f)
		{
			cardWeight[1] -= value;
		}
		else if (cardWeight[2] > 65 * 0.33f)
		{
			cardWeight[2] -= value;
		}
		else if (cardWeight[3] > 48 * 0.33f)
		{
			cardWeight[3] -= value;
		}
		else if (cardWeight[4] > 32 * 0.33f)
		{
			cardWeight[4] -= value;
		}
	}
	/// <summary>
	/// 測試用
	/// </summary>
	public void toString()
	{
		// Prints stats to the console, with a non-normal disease shown in red rich-text markup,
		// then the inventory.
		Debug.Log("hp:" + hp);
		Debug.Log("water:" + water);
		Debug.Log("mind:" + mind);
		if (disease != eDisease.normal)
		{
			Debug.Log("<color=#cc0000>disease:" + disease.ToString() + "</color>");
		}
		else
		{
			Debug.Log("disease:" + disease.ToString());
		}
		Debug.Log("days:" + days + " -->money:" + money);
		Debug.Log("==============");
		inv.toString();
	}
}

/// <summary>
/// 交易系統 ==============================
/// </summary>
public class TradeSystem
{
    /// <summary>
    /// Trade offer counts gain 1 for every 20 days played, using integer division of days.
    /// </summary>
    const int DAY_PLUS = 20;
    int dealTypeCount = 3;
    //25跌 50平 25漲
    int[] changeWeight = new int[] { 25, 50, 25 };
    /// <summary>
    /// x and y are the minimum and maximum daily price change, z is the rare multiplier and w its
    /// chance per move.
    /// </summary>
    Vector4 changeRange = new Vector4(0.05f, 0.15f, 3f, 0.03f);
    int maxMul = 3;
    /// <summary>
    /// 今日渾渾價格，1.轉換成交易價格
    /// </summary>
    public Dictionary<int, float> todayPriceDc = new Dictionary<int, float>();
    /// <summary>
    /// 今日渾渾數量
    /// </summary>
    public Dictionary<int, int> todayTradeDc = new Dictionary<int, int>();
    /// <summary>
    /// 基礎暗號
    /// </summary>
    public Dictionary<int, int> cardToFoodDc = new Dictionary<int, int>();
    /// <summary>
    /// 今天可交易卡牌
    /// </summary>
    public Dictionary<int, string> todayDealCardDc = new Dictionary<int, string>();
    /// <summary>
    /// 明日價格dc
    /// </summary>
    public Dictionary<int, float> tomorrowPriceDc = new Dictionary<int, float>();

    /// <summary>
    /// A fresh system rolls today's prices, then rolls tomorrow's as a separate walk; each call
    /// also regenerates the trade tables, so the second call's tables are the ones kept.
    /// </summary>
    public TradeSystem(bool hasLoad)
    {
        if (!hasLoad)
        {
            refresh(todayPriceDc);
            refresh(tomorrowPriceDc);
        }
    }

    public void refresh()
    {
        // Today's prices become a copy of tomorrow's, and tomorrow's then keep walking from their
        // own values, so getTomorrowPrice always shows the next day's prices one turn early.
        todayPriceDc = new Dictionary<int, float>(tomorrowPriceDc);
        refresh(tomorrowPriceDc);
    }

    /// <summary>
    /// Each card's price multiplier drops 25% of the time, stays 50% and rises 25% of the time, by
    /// 0.05 to 0.15; a new entry starts from 1.
    /// </summary>
    public void refresh(Dictionary<int, float> priceDc)
    {
        Dictionary<int, int> dc = CardData.basePriceDc;
        foreach (int key in dc.Keys)
        {
            int roll = Utils.rollWeight(changeWeight);
            if (roll == 0 || roll == 2)
            {
                float ssrMul = 1;
                // With chance 0.03 the move is tripled to 0.15 to 0.45; for example, a 0.3 drop
                // takes a multiplier of 1.0 to 0.7.
                if (Utils.roll(changeRange.w))
                {
                    ssrMul = changeRange.z;
                    if (roll == 0)
                    {
                        Debug.LogError(CardData.getInfo(key) + "- x3!!!!");
                    }
                    else
                    {
                        Debug.LogError(CardData.getInfo(key) + "+ x3!!!!");
                    }
                }
                float curr = Random.Range(changeRange.x * ssrMul, changeRange.y * ssrMul);
                if (roll == 0)
                {
                    curr = 0 - curr;
                }
                if (!priceDc.ContainsKey(key))
                {
                    priceDc[key] = 1 + curr;
                }
                else
                {
                    priceDc[key] += curr;
                }

                // The multiplier is kept between 0.08 and 3.
                if (priceDc[key] <= 0.08f)
                {
                    priceDc[key] = 0.08f;
                }
                if (priceDc[key] > 3)
                {
                    priceDc[key] = 3f;
                }
            }
            else
            {
                if (!priceDc.ContainsKey(key))
                {
                    priceDc[key] = 1;
                }
            }
        }

        dc = CardData.baseTradeDc;
        foreach (int key in dc.Keys)
        {
            int roll = Utils.rollWeight(changeWeight);
            if (roll == 0 || roll == 2)
            {
                // On a rise or drop, cards 0 to 4 get a random count adjustment, such as -7 to 6
                // for card 0. Other keys keep their previous value, and an unchanged roll resets
                // the adjustment to 0.
                if (key == 0)
                {
                    todayTradeDc[key] = Random.Range(-7, 7);
                }
                else if (key == 1)
                {
                    todayTradeDc[key] = Random.Range(-5, 5);
                }
                else if (key == 2)
                {
                    todayTradeDc[key] = Random.Range(-3, 3);
                }
                else if (key == 3)
                {
                    todayTradeDc[key] = Random.Range(-2, 2);
                }
                else if (key == 4)
                {
                    todayTradeDc[key] = Random.Range(-1, 1);
                }
            }
            else
            {
                todayTradeDc[key] = 0;
            }
        }

        // Each basePriceDc key is mapped to a distinct value from 0 to 4, drawn without repeats.
        // Once all five are used, later keys get random values that may repeat.
        List<int> foodList = new List<int>() { 0, 1, 2, 3, 4 };
        foreach (int foodKey in CardData.basePriceDc.Keys)
        {
            int roll = Random.Range(0, foodList.Count);
            if (foodList.Count == 0)
            {
                cardToFoodDc[foodKey] = Random.Range(0, 5);
            }
            else
            {
                int usefoodKey = foodList[roll];
                cardToFoodDc[foodKey] = usefoodKey;
                foodList.RemoveAt(roll);
            }
        }

        // Three distinct cards from 6 to 11 are offered each day. cardToFoodDc must contain each
        // of them, so basePriceDc needs those keys.
        List<int> tradeList = new List<int>() { 6, 7, 8, 9, 10, 11 };
        todayDealCardDc.Clear();
        int dayPlus = PlayerData.instance.days / DAY_PLUS;
        Debug.Log("dayPlus:" + dayPlus);
        for (int i = 0; i < dealTypeCount; i++)
        {
            int roll = Random.Range(0, tradeList.Count);
            int sellFoodID = tradeList[roll];
            int civID = cardToFoodDc[sellFoodID];
            // Example: on day 45, dayPlus is 2; a base of 10 and an adjustment of -3 give 9, which
            // genius.tradeCardNum then scales and rounds.
            int count = (CardData.baseTradeDc[civID] + todayTradeDc[civID] + dayPlus);

            count = (int)Mathf.Round(count * PlayerData.instance.genius.tradeCardNum);

            // Stored as "civID_count", so a mapped id of 2 with count 9 becomes "2_9".
            todayDealCardDc[sellFoodID] = civID + "_" + count;

            tradeList.RemoveAt(roll);
        }
    }

    public Dictionary<int, int> getPrice()
    {
        Dictionary<int, int> priceDc = new Dictionary<int, int>();
        foreach (int key in todayPriceDc.Keys)
        {
            // Prices are base price times multiplier, truncated; a base of 50 at 0.93 gives 46.
            priceDc[key] = (int)(CardData.basePriceDc[key] * todayPriceDc[key]);
        }
        return priceDc;
    }


    /// <summary>
    /// Same conversion as getPrice, applied to the prices that refresh will move into today.
    /// </summary>
    public Dictionary<int, int> getTomorrowPrice()
    {
        Dictionary<int, int> priceDc = new Dictionary<int, int>();
        foreach (int key in tomorrowPriceDc.Keys)
        {
            priceDc[key] = (int)(CardData.basePriceDc[key] * tomorrowPriceDc[key]);
        }
        return priceDc;
    }

    public int getPrice(int cardID)
    {
        // Throws KeyNotFoundException for a card id missing from either dictionary.
        return (int)(CardData.basePriceDc[cardID] * todayPriceDc[cardID]);
    }
}
