using UnityEngine;
using DG.Tweening;

public class UIMgr : MonoBehaviour
{
	public static UIMgr instance;
	//0标题界面 1游戏界面 2 结算 3天赋说明 4商店界面
	public GameObject[] panelAry;
	public I_UIPanel curPanel;

	void Awake ()
	{
		DOTween.Init ();
		Application.targetFrameRate = 60;
		instance = this;
		for (int i = 0; i < panelAry.Length; i++) {
			if (i == 0) {
				panelAry [i].GetComponent<I_UIPanel> ().open ();
				panelAry [i].GetComponent<I_UIPanel> ().initData ();
				curPanel = panelAry [i].GetComponent<I_UIPanel> ();
			} else {
				panelAry [i].GetComponent<I_UIPanel> ().close ();
			}
		}
	}

	public void showPanel (string objName)
	{
		if (curPanel != null) {
			curPanel.close ();
		}
		for (int i = 0, m = panelAry.Length; i < m; i++) {
			if(panelAry [i].name == objName){
				panelAry [i].GetComponent<I_UIPanel> ().open ();
				panelAry [i].GetComponent<I_UIPanel> ().initData ();
				curPanel = panelAry [i].GetComponent<I_UIPanel> ();
				break;
			}
		}

	}

	/// <summary>
	/// 主界面
	/// </summary>
	/// <value>The game main.</value>
	public UIGameMain gameMain {
		get {
			return panelAry [1].GetComponent<UIGameMain> ();
		}
	}

	public UITitlePanel titlePanel {
		get {
			return panelAry [0].GetComponent<UITitlePanel> ();
		}
	}

	public void closeObj (GameObject obj)
	{
		obj.SetActive (false);
		SoundMgr.instance.playEft ("sfx/btn");
	}
}
