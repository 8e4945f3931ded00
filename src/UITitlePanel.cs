/*
 * The title panel: initData shows continueBtn only when PlayerData reports save data. newGame and
 * continueGame both create a fresh PlayerData instance, then initialize or load it before
 * switching panels, so createNewPlayer must come first.
 */
using UnityEngine;

public class UITitlePanel : MonoBehaviour, I_UIPanel
{
	public GameObject continueBtn;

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
		continueBtn.SetActive (PlayerData.instance.hasSaveData ());
	}

	GameObject I_UIPanel.content {
		get {
			return gameObject;
		}
	}

	/// <summary>
	/// 新遊戲
	/// </summary>
	public void newGame ()
	{
		SoundMgr.instance.playEft ("sfx/btn");
		PlayerData.createNewPlayer ();
		PlayerData.instance.createInit ();
		UIMgr.instance.showPanel ("openningPanel");
	}

	/// <summary>
	/// 繼續遊戲
	/// </summary>
	public void continueGame ()
	{
		SoundMgr.instance.playEft ("sfx/btn");
		PlayerData.createNewPlayer ();
		PlayerData.instance.load ();
		UIMgr.instance.showPanel ("gamePanel");
	}
}
