/*
 * Runs the game-over screen. On initData it grants 1 fate sand, shows the death reason and comic
 * for dieReason 0 to 4, and lists days, draws, SSR count and SSR rate. It then stops the music
 * and, for new users, logs death count and best day to Unity Analytics. Open and close slide the
 * panel between y 0 and y -805. From Start to OnDestroy it listens for FATESAND_CHANGE to keep the
 * balance shown against the 60 needed for resurrection.
 */
using DG.Tweening;
using System.Collections.Generic;
using I2.Loc;
using UnityEngine;
using UnityEngine.Analytics;
using UnityEngine.UI;

public class UIGameOver : MonoBehaviour, I_UIPanel
{
	public GameObject closeBtn;
	public Text reason;
	public Text days;
	public Text drawCount;
	public Text ssrCount;
	public Text per;
	public Text moneyTxt;
	public Text  getMoneyTxt;
	public Image comic;
	public Sprite die1;
	public Sprite die2;
	public Sprite die3;
	public Sprite die4;
	public Sprite die5;

	void I_UIPanel.open ()
	{
		gameObject.SetActive (true);
		closeBtn.SetActive (true);
		transform.DOLocalMove (new Vector3 (0, 0, 0), 0.5f).SetEase (Ease.Linear);
	}

	void I_UIPanel.close ()
	{
		closeBtn.SetActive (false);
		transform.DOLocalMove (new Vector3 (0, -805, 0), 0.5f).SetEase (Ease.Linear);
	}

	void I_UIPanel.initData ()
	{
		GData.addMoney (1f);
		// The shown total adds the same 1 granted by the addMoney call above to tempFatesand,
		// formatted with one decimal.
		getMoneyTxt.text = string.Format (LocalizationManager.GetTermTranslation ("fatesand2"), (PlayerData.instance.tempFatesand + 1f).ToString ("F1"));
		//原因
		int reasonCode = PlayerData.instance.dieReason;
		// A code outside 0 to 4 leaves the previous text and sprite in place.
		if (reasonCode == 0) {
			reason.text = LocalizationManager.GetTermTranslation ("die_reason1");
			comic.sprite = die1;
		} else if (reasonCode == 1) {
			reason.text = LocalizationManager.GetTermTranslation ("die_reason2");
			comic.sprite = die2;
		} else if (reasonCode == 2) {
			reason.text = LocalizationManager.GetTermTranslation ("die_reason3");
			comic.sprite = die3;
		} else if (reasonCode == 3) {
			reason.text = LocalizationManager.GetTermTranslation ("die_reason4");
			comic.sprite = die4;
		} else if (reasonCode == 4) {
			reason.text = LocalizationManager.GetTermTranslation ("die_reason5");
			comic.sprite = die5;
		}

		days.text = PlayerData.instance.days + " " + LocalizationManager.GetTermTranslation ("days2");
		drawCount.text = string.Format(ScriptLocalization.Get ("draw_times") , PlayerData.instance.drawCount) ;
		ssrCount.text = PlayerData.instance.inv.getCount (5) + " " + LocalizationManager.GetTermTranslation ("SSR_card");
		if (PlayerData.instance.drawCount == 0) {
			per.text = "0%";
		} else {
			// The float cast avoids integer division; for example 3 SSR cards in 40 draws shows
			// 7.5%.
			per.text = (float)PlayerData.instance.inv.getCount (5) / PlayerData.instance.drawCount * 100f + "%";
		}
		updateFateSand (null);

		SoundMgr.instance.playEft ("sfx/dead");
		SoundMgr.instance.bgm.pitch = 1f;
		SoundMgr.instance.bgm.Stop ();
		//失败统计
		if (GData.newUser) {
			var eventName = "playerNew";
			var dic = new Dictionary<string, object> ();
			dic.Add ("dead", GData.deadCount);
			dic.Add ("maxday", GData.maxDays);
			Analytics.CustomEvent (eventName, dic);
		}
	}

	GameObject I_UIPanel.content {
		get {
			return gameObject;
		}
	}

	void Start ()
	{
		MsgCenter.instance.addListener ("FATESAND_CHANGE", updateFateSand);
	}

	void OnDestroy ()
	{
		MsgCenter.instance.removeListener ("FATESAND_CHANGE", updateFateSand);
	}

	void updateFateSand (Message msg = null)
	{
		// The balance turns red below the 60 resurrection cost; the comparison uses money while
		// the text shows fixMoney.
		if (GData.money < 60) {
			moneyTxt.text = "<color=#aa0000>" + GData.fixMoney + "</color>" + "/" + 60;
		} else {
			moneyTxt.text = GData.fixMoney + "/" +  60;
		}
	}

	public void btnClose ()
	{
		(this as I_UIPanel).close ();
		UIMgr.instance.showPanel ("titlePanel");
		SoundMgr.instance.playEft ("sfx/btn");
	}

	void delayHide ()
	{
		gameObject.SetActive (false);
	}

	public void resurrection ()
	{
		// With less than 60 nothing happens, not even the button sound.
		if (GData.money >= 60) {
			SoundMgr.instance.playEft ("sfx/btn");
			GData.addMoney (-60);
			PlayerData.instance.resurrection (0);
			(this as I_UIPanel).close ();
			UIMgr.instance.showPanel ("gamePanel");
			SoundMgr.instance.playBgm("sfx/Focus on This",true);
			// The music restarts silent and then fades up to 0.8 over half a second.
			SoundMgr.instance.SetBgmVolume(0);
			SoundMgr.instance.bgm.DOFade (0.8f, 0.5f);
		}
	}

	public void showIAPPanel ()
	{
		SoundMgr.instance.playEft ("sfx/btn");
		IAPDialog.intc.show (transform);
	}


}
