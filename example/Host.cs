// Unity's part of the game: builds the scene in code, sends Awake then Start, turns each command into a click on a
// visible button of the current panel, lets game time pass and prints the current panel.
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// Owns the whole scene under one Canvas root and a table from command words to the buttons each
/// may press; run and screen both read that table against mgr's current panel.
/// </summary>
public class Host
{
	public UIMgr mgr;
	public UIGameMain main;
	/// <summary>
	/// A later button call with the same command replaces the entry; "close" holds five buttons, so
	/// one word closes whichever panel is showing.
	/// </summary>
	Dictionary<string, Button[]> buttons = new Dictionary<string, Button[]> ();
	/// <summary>
	/// Created before the constructor body runs; it has no parent, so its own active flag alone
	/// decides whether anything below it is visible.
	/// </summary>
	Transform canvas = new GameObject ("Canvas").transform;
	/// <summary>
	/// Flips on each "tomorrow" click and the new value is passed on, so the first click passes
	/// true.
	/// </summary>
	bool tomorrow;

	public Host ()
	{
		// Drops timers still pending from an earlier scene so they cannot fire into this one;
		// Clock.time itself is kept.
		Clock.Clear ();
		SoundMgr sound = add<SoundMgr> (canvas, "SoundMgr");
		sound.bgm = add<AudioSource> (sound.transform, "bgm");
		sound.eft = add<AudioSource> (sound.transform, "eft");
		IAPDialog iap = add<IAPDialog> (canvas, "iapDialog");
		text (iap.transform, "info", "Fate sand packs are not on sale.");
		iap.gameObject.SetActive (false);
		mgr = add<UIMgr> (canvas, "UIMgr");

		UITitlePanel title = add<UITitlePanel> (canvas, "titlePanel");
		button ("new", title.transform, "newBtn", title.newGame);
		title.continueBtn = button ("continue", title.transform, "continueBtn", title.continueGame).gameObject;

		main = add<UIGameMain> (canvas, "gamePanel");
		Transform g = main.transform;
		main.animator = main.gameObject.AddComponent<Animator> ();
		// CrossFade to FadeInOut schedules onNextDay on this object at the current clock time, so
		// it runs during the next Advance.
		main.animator.events ["FadeInOut"] = "onNextDay";
		main.comicMovie = add<Animator> (g, "comic");
		main.daysTxt = text (g, "day");
		main.moneyTxt = text (g, "money");
		main.hpBar = add<Slider> (g, "hp");
		main.waterBar = add<Slider> (g, "water");
		main.mindBar = add<Slider> (g, "mind");
		main.mindStateTxt = text (g, "mindState");
		main.healtTxt = text (g, "health");
		main.geniusTxtAry = new Text[3];
		for (int i = 0; i < 3; i++) {
			// txt is declared inside the loop, so each listener shows its own text.
			Text txt = main.geniusTxtAry [i] = text (g, "genius");
			Button btn = txt.gameObject.AddComponent<Button> ();
			btn.onClick.AddListener (() => main.showGeniusDes (txt));
			buttons ["genius " + (i + 1)] = new [] { btn };
		}
		main.invObj = add (g, "inv").transform;
		// Twelve slots t0 to t11, the same count as a fresh Inv.
		for (int i = 0; i < 12; i++) {
			text (main.invObj, "t" + i);
		}
		button ("draw", g, "drawBtn", main.drawCard);
		button ("next", g, "nextBtn", main.nextDay);
		button ("eat", g, "eatBtn", main.eatFood);
		button ("drink", g, "drinkBtn", main.drinkWater);
		button ("calm", g, "calmBtn", main.calmDown);
		button ("treat", g, "treatBtn", main.treatment);
		main.storeObj = add (g, "store");
		main.bussinessBtn = button ("trade", g, "bussinessBtn", () => main.showObj (main.storeObj)).gameObject;
		GameObject sellStore = add (g, "sellStore");
		button ("sell", g, "sellBtn", () => main.showSellStore (sellStore));
		// Registers "buy 1" to "buy 3"; the sell shelf registers "sell 1" to "sell 6".
		main.cardObjs = shelf (main.storeObj.transform, 3, "buy ");
		main.cardSellObjs = shelf (sellStore.transform, 6, "sell ");
		// No command here; the close buttons are gathered under "close" below.
		Button storeClose = button (null, main.storeObj.transform, "closeBtn", () => main.closeObj (main.storeObj));
		Button sellClose = button (null, sellStore.transform, "closeBtn", () => main.closeObj (sellStore));
		// The assignment flips the field and passes the new value in one step.
		button ("tomorrow", sellStore.transform, "toggle", () => main.onToggleValueChanged (tomorrow = !tomorrow));
		sellStore.SetActive (false);
		main.tipsObj = add (g, "tips");
		add<Image> (main.tipsObj.transform, "bgC");
		add<Image> (main.tipsObj.transform, "bgfood");
		main.tipsTxt = text (main.tipsObj.transform, "tip");
		main.tipsSSRObj = add (g, "ssrTips");
		text (add (text (main.tipsSSRObj.transform, "SSRTip", "SSR!").transform, "fatesand").transform, "num");
		main.alertLayer = add (g, "alerts").transform;
		// Left without a parent, so it is outside the canvas: it gets no Awake or Start and is
		// never printed.
		main.alertPrb = new GameObject ("alert");
		Transform content = add (main.alertPrb.transform, "content").transform;
		// No listener and no command; Instantiate gives a copied Button an empty onClick, so a
		// copy does only what the code that makes it adds.
		button (null, content, "ok", null);
		text (content, "info");

		UIGameOver over = add<UIGameOver> (canvas, "gameOverPanel");
		over.comic = add<Image> (over.transform, "comic");
		over.reason = text (over.transform, "reason");
		over.days = text (over.transform, "days");
		over.drawCount = text (over.transform, "draws");
		over.ssrCount = text (over.transform, "ssr");
		over.per = text (over.transform, "rate");
		over.getMoneyTxt = text (over.transform, "earned");
		over.moneyTxt = text (over.transform, "fatesand");
		// Named so screen prints which one the game-over image shows.
		over.die1 = new Sprite { name = "die1" };
		over.die2 = new Sprite { name = "die2" };
		over.die3 = new Sprite { name = "die3" };
		over.die4 = new Sprite { name = "die4" };
		over.die5 = new Sprite { name = "die5" };
		button ("revive", over.transform, "reviveBtn", over.resurrection);
		button ("iap", over.transform, "iapBtn", over.showIAPPanel);
		Button overClose = button (null, over.transform, "closeBtn", over.btnClose);
		over.closeBtn = overClose.gameObject;

		UIGameWin win = add<UIGameWin> (canvas, "WinPanel");
		win.days = text (win.transform, "days");
		win.ssrCount = text (win.transform, "ssr");
		Button winClose = button (null, win.transform, "closeBtn", win.btnClose);

		UIOpenning openning = add<UIOpenning> (canvas, "openningPanel");
		openning.subTitleAnimator = openning.gameObject.AddComponent<Animator> ();
		openning.subTitleAnimator.events ["openTextAnima"] = "showNextSubtitle";
		openning.subTitleTxt = text (openning.transform, "subtitle");
		button ("tap", openning.transform, "tapBtn", openning.tapToSkip);
		openning.skipAllObj = button ("skip", openning.transform, "skipBtn", openning.skipAll).gameObject;

		Button iapClose = button (null, iap.transform, "closeBtn", () => mgr.closeObj (iap.gameObject));
		buttons ["close"] = new [] { iapClose, storeClose, sellClose, overClose, winClose };
		mgr.panelAry = new [] { title.gameObject, main.gameObject, over.gameObject, win.gameObject, openning.gameObject };

		// The list is taken once, so objects made during Awake or Start receive neither call;
		// every Awake runs before any Start, and a MonoBehaviour without the method is skipped.
		List<GameObject> scene = all (canvas).ToList ();
		scene.ForEach (go => go.SendMessage ("Awake"));
		scene.ForEach (go => go.SendMessage ("Start"));
	}

	static GameObject add (Transform parent, string name)
	{
		GameObject go = new GameObject (name);
		go.transform.SetParent (parent);
		return go;
	}

	static T add<T> (Transform parent, string name) where T : Component, new ()
	{
		return add (parent, name).AddComponent<T> ();
	}

	static Text text (Transform parent, string name, string value = "")
	{
		Text txt = add<Text> (parent, name);
		txt.text = value;
		return txt;
	}

	/// <summary>
	/// A null click adds no listener; a null command leaves the button out of the table.
	/// </summary>
	Button button (string command, Transform parent, string name, UnityAction click)
	{
		Button btn = add<Button> (parent, name);
		if (click != null) {
			btn.onClick.AddListener (click);
		}
		if (command != null) {
			buttons [command] = new [] { btn };
		}
		return btn;
	}

	/// <summary>
	/// The offers of a store: "card1" with "Text (1)" and "tomorrow", and "buyBtn2 (1)".
	/// </summary>
	GameObject[] shelf (Transform store, int count, string command)
	{
		// With command "buy " and count 3, offers offer1 to offer3 register "buy 1" to "buy 3".
		GameObject[] objs = new GameObject[count];
		for (int i = 0; i < count; i++) {
			objs [i] = add (store, "offer" + (i + 1));
			Transform card = text (objs [i].transform, "card1").transform;
			text (card, "Text (1)");
			text (card, "tomorrow").gameObject.SetActive (false);
			button (command + (i + 1), objs [i].transform, "buyBtn2 (1)", null);
		}
		return objs;
	}

	static IEnumerable<GameObject> all (Transform root)
	{
		// Depth-first, root first, rebuilt on each call, so it reflects the hierarchy at that
		// moment.
		return new [] { root.gameObject }.Concat (Enumerable.Range (0, root.childCount).SelectMany (i => all (root.GetChild (i))));
	}

	Button[] find (string command)
	{
		// While an alert is open, "ok" means the newest alert's button, the last child of
		// alertLayer; otherwise it falls to the table, where "ok" has no entry, giving an empty
		// array.
		if (command == "ok" && main.alertLayer.childCount > 0) {
			return new [] { main.alertLayer.GetChild (main.alertLayer.childCount - 1).FindChild ("content/ok").GetComponent<Button> () };
		}
		// An unknown command gives an empty array, so run reports nothing to click.
		return buttons.TryGetValue (command, out Button[] found) ? found : new Button[0];
	}

	bool clickable (Button btn)
	{
		// A button counts only if it is active and lies under the current panel's content, so
		// buttons of hidden stores or other panels are refused.
		return btn.gameObject.activeInHierarchy && all (mgr.curPanel.content.transform).Contains (btn.gameObject);
	}

	/// <summary>
	/// Runs a command, lets 0.8 s pass (3 s for "wait") and returns the screen.
	/// </summary>
	public string run (string command)
	{
		if (command == "pause" || command == "quit") {
			// Sent to a snapshot of active objects with true as the argument, which only methods
			// that take a parameter receive.
			foreach (GameObject go in all (canvas).Where (go => go.activeInHierarchy).ToList ()) {
				go.SendMessage (command == "pause" ? "OnApplicationPause" : "OnApplicationQuit", true);
			}
		} else if (command != "wait") {
			// Among several candidates the first clickable wins, so "close" picks whichever close
			// button sits on the current panel.
			Button btn = find (command).FirstOrDefault (clickable);
			if (btn == null) {
				return "nothing to click: " + command;
			}
			btn.onClick.Invoke ();
		}
		// Pause and quit also let 0.8 s pass; an unclickable command returns before any time
		// passes.
		Clock.Advance (command == "wait" ? 3f : 0.8f);
		return screen ();
	}

	/// <summary>
	/// Each visible Text, Slider and Image of the current panel, then the commands that can be clicked.
	/// </summary>
	public string screen ()
	{
		StringBuilder sb = new StringBuilder ("== " + mgr.curPanel.content.name + " ==\n");
		foreach (GameObject go in all (mgr.curPanel.content.transform).Where (go => go.activeInHierarchy)) {
			if (go.GetComponent<Text> () is Text txt) {
				// The lazy match strips each tag alone, so "<color=#fff>Food</color>" prints as
				// "Food".
				sb.AppendLine (go.name + ": " + Regex.Replace (txt.text, "<.*?>", ""));
			}
			if (go.GetComponent<Slider> () is Slider slider) {
				sb.AppendLine (go.name + ": " + slider.value);
			}
			if (go.GetComponent<Image> () is Image image) {
				// A missing sprite prints an empty name.
				sb.AppendLine (go.name + ": " + image.sprite?.name);
			}
		}
		// Only commands with a clickable button are listed; wait, pause and quit are always
		// offered since they need none.
		string[] commands = buttons.Keys.Append ("ok").Where (c => find (c).Any (clickable)).ToArray ();
		return sb + "> " + string.Join (" ", commands) + " wait pause quit";
	}
}
