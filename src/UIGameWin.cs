/*
 * The win panel: open and close toggle its object, initData fills the days and the count of card
 * id 5 from PlayerData.instance, and btnClose returns to titlePanel with a click sound.
 */
using I2.Loc;
using UnityEngine;
using UnityEngine.UI;

public class UIGameWin : MonoBehaviour, I_UIPanel
{
	public Text days;
	public Text ssrCount;

	void I_UIPanel.open ()
	{
		gameObject.SetActive (true);
	}

	void I_UIPanel.close ()
	{
		gameObject.SetActive (false);
	}

	void I_UIPanel.initData ()
	{
		days.text = PlayerData.instance.days + " " + LocalizationManager.GetTermTranslation ("days2");
		ssrCount.text = PlayerData.instance.inv.getCount (5) + " " + LocalizationManager.GetTermTranslation ("SSR_card");
	}

	GameObject I_UIPanel.content {
		get {
			return gameObject;
		}
	}

	public void btnClose ()
	{
		UIMgr.instance.showPanel ("titlePanel");
		SoundMgr.instance.playEft ("sfx/btn");
	}
}
