/*
 * Drives the main play screen by mirroring one shared PlayerData into sliders and texts, and by
 * turning button presses into PlayerData calls. Those presses cover drawing, eating, drinking,
 * calming down, treatment, trading, selling and ending the day, and most are followed by
 * updatePlayerState. initData must run before the other members, because it fetches pd and
 * subscribes tipDisease to SICK; close unsubscribes it. SICK messages gather in msgDc during a day
 * and are reported and cleared on the next day's transition. Short tips hide themselves through
 * Invoke timers, while alerts are instantiated prefabs that destroy themselves when their ok
 * button is pressed.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using DG.Tweening;
using I2.Loc;
using UnityEngine.Analytics;

public class UIGameMain : MonoBehaviour, I_UIPanel
{
	public Slider hpBar;
	public Slider waterBar;
	public Slider mindBar;
	public Text moneyTxt;
	public Text daysTxt;
	public Text healtTxt;
	public Text[] geniusTxtAry;
	public Text invTxt;
	public Transform invObj;
	public Animator animator;
	public Animator comicMovie;
	public PlayerData pd;
	public GameObject tipsObj;
	public Text tipsTxt;
	public GameObject tipsSSRObj;
	public GameObject alertPrb;
	public Transform alertLayer;
	public GameObject storeObj;
	public GameObject[] cardObjs;
	public GameObject[] cardSellObjs;
	public Text mindStateTxt;
	public GameObject bussinessBtn;
	/// <summary>
	/// Keyed by message name, so several SICK messages in one day collapse into one entry and lead
	/// to a single alert in onNextDay.
	/// </summary>
	public Dictionary<string, Message> msgDc = new Dictionary<string, Message> ();

	void I_UIPanel.open ()
	{
		gameObject.SetActive (true);
	}

	void I_UIPanel.close ()
	{
		// The child count is read once; Unity's Destroy is deferred to the end of the frame, so
		// indices stay valid while the loop runs.
		for (int i = 0, m = alertLayer.childCount; i < m; i++) {
			GameObject.Destroy (alertLayer.GetChild (i).gameObject);
		}
		tipsSSRObj.SetActive (false);
		gameObject.SetActive (false);
		// pd is only assigned in initData, so close can run before any data was loaded.
		if (pd != null) {
			pd.dispatcher.removeListener (PlayerData.SICK, tipDisease);
		}
	}

	void I_UIPanel.initData ()
	{
		pd = PlayerData.instance;
		pd.dispatcher.addListener (PlayerData.SICK, tipDisease);

		pd.getChance ();
		initGenius ();
		updatePlayerState ();
		refreshStore ();
		storeObj.SetActive (false);
		bussinessBtn.SetActive (pd.genius.isBussinessMan);
		msgDc.Clear ();
	}

	GameObject I_UIPanel.content {
		get {
			return gameObject;
		}
	}

	void Start ()
	{
		
	}

	public void initGenius ()
	{
		for (int i = 0; i < geniusTxtAry.Length; i++) {
			// Each Text is renamed to its genius id so showGeniusDes can look the description up
			// from the clicked object's name. This needs genius.list to have at least as many
			// entries as geniusTxtAry.
			geniusTxtAry [i].name = pd.genius.list [i];
			geniusTxtAry [i].text = LocalizationManager.GetTermTranslation ("g_" + pd.genius.list [i]);
		}
	}

	public void updatePlayerState ()
	{
		// A tween is only started when the bar differs from the data, which avoids restarting a
		// 0.5 second tween for an unchanged value.
		if (hpBar.value != pd.hp) {
			hpBar.DOValue (pd.hp, 0.5f);
		}
		if (waterBar.value != pd.water) {
			waterBar.DOValue (pd.water, 0.5f);
		}
		if (mindBar.value != pd.mind) {
			mindBar.DOValue (pd.mind, 0.5f);
		}
		daysTxt.text = pd.days + "";
		moneyTxt.text = pd.money + "";
		// Any disease slows the music to half pitch and shows the state in red; treatment and
		// gameWin set the pitch back to 1.
		if (pd.disease != PlayerData.eDisease.normal) {
			SoundMgr.instance.bgm.pitch = 0.5f;
			healtTxt.text = "<color=#ff0000>" + LocalizationManager.GetTermTranslation (pd.disease.ToString ()) + "</color>";
		} else {
			SoundMgr.instance.bgm.pitch = 1f;
			healtTxt.text = LocalizationManager.GetTermTranslation (pd.disease.ToString ());
		}
		//刷新背包道具
		for (int i = 0; i < 12; i++) {
			// The inventory always shows card ids 0 through 11, each in a child named t plus the
			// id, as card name and count.
			invObj.FindChild ("t" + i).GetComponent<Text> ().text = CardData.getInfo(i,true) + " x" + pd.inv.getCount (i);	
		}
		//刷新精神状态
		mindStateTxt.text = LocalizationManager.GetTermTranslation (pd.mindState.ToString ());
	}

	/// <summary>
	/// 抽卡
	/// </summary>
	public void drawCard ()
	{
		// A value of 0 or more is the drawn card, -1 means not enough money, and -2 starts the
		// death path. Any other negative value only refreshes the state.
		int cardID = pd.drawCard ();
		if (cardID >= 0) {
			// Comic priority is crazy first, then hp below 30, then water below 30, then the
			// normal draw.
			if (pd.mindState == PlayerData.eMindState.crazy) {
				comicMovie.CrossFade ("comicDrawCrazy", 0f);
			} else if (pd.hp < 30) {
				comicMovie.CrossFade ("comicDrawHpLow", 0f);
			} else if (pd.water < 30) {
				comicMovie.CrossFade ("comicDrawWaterLow", 0f);
			} else {
				comicMovie.CrossFade ("comicDraw", 0f);
			}
			// Card 5 gets the large SSR panel instead of a tip. Its amount is earnMoney divided by
			// 10, so an earnMoney of 15 shows +1.5. The panel closes after 3 seconds through
			// delayHideSSRTips, which also checks for a win.
			if (cardID == 5) {
				tipsSSRObj.SetActive (true);
				tipsSSRObj.transform.FindChild ("SSRTip/fatesand/num").GetComponent<Text> ().text = "+" + FateGearData.fateData.earnMoney / 10f;
				tipsSSRObj.transform.DOScale (new Vector3 (0.5f, 0.5f, 1f), 0.3f).From ().SetEase (Ease.OutBack);
				Invoke ("delayHideSSRTips", 3f);
				tipsObj.SetActive (false);
				SoundMgr.instance.playEft ("sfx/ssr");
			} else {
				tipsSSRObj.SetActive (false);
				if (pd.genius.isGambler) {
					// Ids above 5 use the food background; gamblers also see the card's entry from
					// chanceAry.
					showTip (ScriptLocalization.Get ("get") + CardData.getInfo(cardID,true) + "\n(" + pd.chanceAry [cardID] + ")",1f,cardID>5);
				} else {
					showTip (ScriptLocalization.Get ("get") + CardData.getInfo(cardID,true),1f,cardID>5);
				}
				SoundMgr.instance.playEft ("sfx/drawcard");
			}
		} else if (cardID == -1) {
			alert (LocalizationManager.GetTermTranslation ("tip_nomoney"));
			SoundMgr.instance.playEft ("sfx/btn");
		} else if (cardID == -2) {
			tipsSSRObj.SetActive (true);
			tipsSSRObj.transform.DOScale (new Vector3 (0.5f, 0.5f, 1f), 0.3f).From ().SetEase (Ease.OutBack);
			Invoke ("delayToDie", 3f);
			// Returns so the state is not refreshed while the SSR panel waits 3 seconds before
			// delayToDie.
			return;
		}
		updatePlayerState ();
	}

	void delayToDie ()
	{
		// Holding 100 or more of card 5 counts as a win even on this path; both branches delete
		// the saved data.
		if (pd.inv.getCount (5) >= 100) {
			gameWin ();
			PlayerData.instance.delData ();
		} else {
			UIMgr.instance.showPanel ("gameOverPanel");
			PlayerData.instance.delData ();	
		}

	}

	public void nextDay ()
	{
		// Only starts the fade; the day itself advances in onNextDay, which the FadeInOut
		// animation calls as an event.
		animator.CrossFade ("FadeInOut", 0f);
		SoundMgr.instance.bgm.DOFade (0.5f, 0.5f);
		SoundMgr.instance.playEft ("sfx/btn");
	}

	/// <summary>
	/// 下一天(FadeInOut动画事件)
	/// </summary>
	public void onNextDay ()
	{
		int bonus = pd.turnEnd ();
		// turnEnd returning -1 sends the player straight to the death check without a new turn.
		if (bonus == -1) {
			delayToDie ();
			return;
		}
		pd.turnStart ();
		refreshStore ();
		updatePlayerState ();
		showTip (string.Format (LocalizationManager.GetTermTranslation ("tip_bonus"), bonus));
		// Shows the sickness alert at most once per day, if any SICK message was recorded since
		// the last clear.
		if (msgDc.ContainsKey (PlayerData.SICK)) {
			alert (LocalizationManager.GetTermTranslation ("tip_sick"));
		}
		msgDc.Clear ();
	}

	/// <summary>
	/// 吃东东
	/// </summary>
	public void eatFood ()
	{
		if (pd.eatFood ()) {
			comicMovie.CrossFade ("comicEat", 0f);
			updatePlayerState ();
			SoundMgr.instance.playSingleEft ("sfx/eat1");
		} else {
			SoundMgr.instance.playEft ("sfx/btn");
			alert (LocalizationManager.GetTermTranslation ("tip_nofood"));
		}
	}

	/// <summary>
	/// 喝水
	/// </summary>
	public void drinkWater ()
	{
		// A false result from PlayerData means nothing was consumed, so only the button sound and
		// a warning play.
		if (pd.drinkWater ()) {
			comicMovie.CrossFade ("comicDrink", 0f);
			updatePlayerState ();
			SoundMgr.instance.playSingleEft ("sfx/drink1");
		} else {
			SoundMgr.instance.playEft ("sfx/btn");
			alert (LocalizationManager.GetTermTranslation ("tip_nowater"));
		}
	}

	/// <summary>
	/// 抗抑郁
	/// </summary>
	public void calmDown ()
	{
		SoundMgr.instance.playEft ("sfx/btn");
		// Unlike eatFood, the button sound plays before the attempt, whatever its result.
		if (pd.calmDown ()) {
			comicMovie.CrossFade ("comicCalmDown", 0f);
			updatePlayerState ();
		} else {
			alert (LocalizationManager.GetTermTranslation ("tip_notranquilizer"));
		}
	}

	/// <summary>
	/// 治疗
	/// </summary>
	public void treatment ()
	{
		SoundMgr.instance.playEft ("sfx/btn");
		int code = pd.treatment ();
		// A negative code names the missing card by its absolute value, so -8 reports card 8. Zero
		// means there is no sickness, and a positive code means it was cured.
		if (code < 0) {
			alert (string.Format(LocalizationManager.GetTermTranslation ("tip_nomedic"),CardData.getInfo(Mathf.Abs(code),true)));
		} else if (code == 0) {
			alert (LocalizationManager.GetTermTranslation ("tip_nosick"));
		} else {
			SoundMgr.instance.bgm.pitch = 1f;
			// The given action replaces the ok button's click event, so the treatment comic only
			// plays once the alert is dismissed.
			alert (LocalizationManager.GetTermTranslation ("tip_fixSick"),delegate {
				comicMovie.CrossFade ("comicTreament", 0f);
			});
			updatePlayerState ();
		}
	}

	/// <summary>
	/// 商店
	/// </summary>
	public void refreshStore ()
	{
		int storeIndex = 0;
		// Every deal fills the next slot of cardObjs, so there must be at least as many slots as
		// deals.
		foreach (int cardID in pd.tradeSys.todayDealCardDc.Keys) {
			//商品名字
			cardObjs [storeIndex].transform.FindChild ("card1").GetComponent<Text> ().text = "<color=#FBE637FF>" + CardData.getInfo (cardID,false) + "</color>";
			//商品价格
			string key = pd.tradeSys.todayDealCardDc [cardID];
			string[] itemAry = key.Split ('_');
			int aCardID = int.Parse (itemAry [0]);
			int aCardNum = int.Parse (itemAry [1]);
			int tradeCard = cardID;

			string str = CardData.getInfo(aCardID,true) + " x" + itemAry [1];
			// The price is drawn red when tradeCardNum is above 1 and green when below 1.
			if (pd.genius.tradeCardNum > 1f) {
				str = "<color=#760c0c>" + str + "</color>";
			} else if (pd.genius.tradeCardNum < 1f) {
				str = "<color=#007f00>" + str + "</color>";
			}
			cardObjs [storeIndex].transform.FindChild ("card1/Text (1)").GetComponent<Text> ().text = str;

			//添加购买事件
			Button btn = cardObjs [storeIndex].transform.FindChild ("buyBtn2 (1)").GetComponent<Button> ();
			// Old listeners are removed so repeated refreshes do not stack several trades on one
			// click.
			btn.onClick.RemoveAllListeners ();
			// The handler uses the locals captured above, so each button trades its own card and
			// price.
			btn.onClick.AddListener (delegate {
				SoundMgr.instance.playEft ("sfx/btn");
				if (pd.tradeCard (aCardID, tradeCard, aCardNum)) {
					updatePlayerState ();
					showTip(string.Format(LocalizationManager.GetTermTranslation("tip_trade"),CardData.getInfo(tradeCard,true)),1f,true);
				} else {
					var info = string.Format(LocalizationManager.GetTermTranslation("tip_notenough"),CardData.getInfo(aCardID,true));
					alert (info);
				}
			});
			storeIndex++;
		}
	}

	/// <summary>
	/// 商店
	/// </summary>
	public void showSellStore (GameObject obj)
	{
		showObj (obj);
		// Today's and tomorrow's prices are read together; the tomorrow text stays hidden until
		// the toggle shows it.
		Dictionary<int, int> priceDc = pd.tradeSys.getPrice ();
		Dictionary<int, int> tomorrowPriceDc = pd.tradeSys.getTomorrowPrice ();
		int saleIndex = 0;

		foreach (int cardID in priceDc.Keys) {
			//商品名字
			cardSellObjs [saleIndex].transform.FindChild ("card1").GetComponent<Text> ().text = "<color=#FBE637FF>" + CardData.getInfo (cardID,false) + "</color>";

			//商品价格1
			int price = priceDc [cardID];
			int cardID2 = cardID;
			cardSellObjs [saleIndex].transform.FindChild ("card1/Text (1)").GetComponent<Text> ().text = LocalizationManager.GetTermTranslation ("price") + price;

			//商品价格2
			cardSellObjs [saleIndex].transform.FindChild ("card1/tomorrow").GetComponent<Text> ().text = LocalizationManager.GetTermTranslation ("tomorrow_price") + tomorrowPriceDc [cardID];
			cardSellObjs [saleIndex].transform.FindChild ("card1/tomorrow").gameObject.SetActive (false);

			//添加卖出事件
			Button btn = cardSellObjs [saleIndex].transform.FindChild ("buyBtn2 (1)").GetComponent<Button> ();
			// A sell button only appears while at least one of that card is held. It sells one
			// card per click at the price read when the store opened, and hides itself after the
			// last one.
			if (pd.inv.hasCard (cardID, 1)) {
				btn.gameObject.SetActive (true);
				btn.onClick.RemoveAllListeners ();
				btn.onClick.AddListener (delegate {
					SoundMgr.instance.playEft ("sfx/btn");
					if (pd.inv.consume (cardID2, 1)) {
						pd.money += price;
						updatePlayerState ();
						string str = LocalizationManager.GetTermTranslation ("soldout");
						showTip (string.Format (str, CardData.getInfo (cardID2,true), price));
						if (!pd.inv.hasCard (cardID2, 1)) {
							btn.gameObject.SetActive (false);
						}
					} else {
						alert (LocalizationManager.GetTermTranslation ("tip_syserror"));
					}
				});
			} else {
				btn.gameObject.SetActive (false);
			}
				
			saleIndex++;
		}
		SoundMgr.instance.playEft ("sfx/btn");
	}

	public void onToggleValueChanged (bool value)
	{
		if (value) {
			// Showing tomorrow's prices hides all six sell buttons so nothing can be sold at a
			// price the player is not looking at.
			for (int i = 0; i < 6; i++) {
				Button btn2 = cardSellObjs [i].transform.FindChild ("buyBtn2 (1)").GetComponent<Button> ();
				btn2.gameObject.SetActive (false);
				cardSellObjs [i].transform.FindChild ("card1/tomorrow").gameObject.SetActive (true);
			}
		} else {
			int saleIndex = 0;
			// Slot i is mapped back to card id 6 plus i, so the slots match only when
			// showSellStore filled them with cards 6 to 11 in that order.
			for (int cardID = 6; cardID <= 11; cardID++) {
				Button btn2 = cardSellObjs [saleIndex].transform.FindChild ("buyBtn2 (1)").GetComponent<Button> ();
				cardSellObjs [saleIndex].transform.FindChild ("card1/tomorrow").gameObject.SetActive (false);
				saleIndex++;
				if (pd.inv.hasCard (cardID, 1)) {
					btn2.gameObject.SetActive (true);
				} else {
					btn2.gameObject.SetActive (false);
				}
			}
		}
	}

	private void showTip (string tipInfo, float duration = 1f,bool isFood = false)
	{
		// A pending hide is cancelled so a new tip stays visible for its full duration.
		if (IsInvoking ("delayHideTips")) {
			CancelInvoke ("delayHideTips");
		}
		if (isFood) {
			tipsObj.transform.FindChild ("bgC").gameObject.SetActive (false);
			tipsObj.transform.FindChild ("bgfood").gameObject.SetActive (true);
		} else {
			tipsObj.transform.FindChild ("bgC").gameObject.SetActive (true);
			tipsObj.transform.FindChild ("bgfood").gameObject.SetActive (false);
		}
		tipsObj.SetActive (true);
		tipsTxt.text = tipInfo;
		// The tip is reset to its resting position, then slides in from a y of 50 over 0.15
		// seconds.
		tipsObj.transform.localPosition = new Vector3 (0, -26.4f, 0);
		tipsObj.transform.DOLocalMoveY (50f, 0.15f).From ().SetEase (Ease.Linear);
		Invoke ("delayHideTips", duration);
	}

	public void showObj (GameObject obj)
	{
		obj.SetActive (true);
		obj.transform.DOScale (new Vector3 (0.5f, 0.5f, 1f), 0.3f).From ().SetEase (Ease.OutBack);
	}

	public void closeObj (GameObject obj)
	{
		SoundMgr.instance.playEft ("sfx/btn");
		obj.SetActive (false);
	}

	void delayHideTips ()
	{
		tipsObj.SetActive (false);
	}

	void delayHideSSRTips ()
	{
		tipsSSRObj.SetActive (false);
		if (pd.inv.getCount (5) >= 100) {
			gameWin ();
			PlayerData.instance.delData ();
		}
	}

	public void alert (string info, UnityEngine.Events.UnityAction act = null)
	{
		var go = Instantiate (alertPrb);
		go.transform.SetParent (alertLayer);
		go.transform.localScale = Vector3.one;
		go.transform.localPosition = Vector3.zero;
		go.GetComponent<RectTransform> ().sizeDelta = Vector2.zero;

		// The ok button always gets a listener that destroys this alert; the optional action is
		// added ahead of it on a fresh click event.
		if (act != null) {
			var btnClickEvt = new Button.ButtonClickedEvent ();
			btnClickEvt.AddListener (act);
			go.transform.FindChild ("content/ok").GetComponent<Button> ().onClick = btnClickEvt; 
		}
		go.transform.FindChild ("content/ok").GetComponent<Button> ().onClick.AddListener (
			delegate {
				GameObject.Destroy (go);
			});
		var content = go.transform.GetChild (0);
		content.DOScale (new Vector3 (0.5f, 0.5f, 1f), 0.3f).From ().SetEase (Ease.OutBack);
		go.transform.FindChild ("content/info").GetComponent<Text> ().text = info;
	}

	void tipDisease (Message msg)
	{
		// Only records the message; onNextDay decides whether to show it.
		msgDc[msg.name] = msg;
	}

	public void showGeniusDes (Text txt)
	{
		//点击才弹天赋说明
		var des = pd.genius.getGeniusInfoKey (txt.gameObject.name);
		alert (LocalizationManager.GetTermTranslation(des));
		SoundMgr.instance.playEft ("sfx/btn");
	}

	//游戏胜利
	public void gameWin ()
	{
		SoundMgr.instance.bgm.pitch = 1f;
		var eventName = "GameWin";
		var dic = new Dictionary<string, object> ();
		dic.Add ("days", PlayerData.instance.days);
		dic.Add ("hasIAP", GData.hasIAP);
		Analytics.CustomEvent (eventName, dic);
		// Reports the day count and IAP flag to Unity Analytics before the win panel is shown.
		UIMgr.instance.showPanel ("WinPanel");
		GData.tagGameWin ();
	}

	void OnApplicationPause (bool pause)
	{
		if (pause) {
			// Saving on pause covers mobile apps that are suspended and then killed without a quit
			// callback.
			pd.save ();
		}
	}

	void OnApplicationQuit ()
	{
		pd.save ();
	}
}
