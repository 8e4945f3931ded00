using DG.Tweening;
using I2.Loc;
using UnityEngine;
using UnityEngine.UI;

public class UIOpenning : MonoBehaviour, I_UIPanel
{
	public Text subTitleTxt;
	public Animator subTitleAnimator;
	public GameObject skipAllObj;
	string[] subTitleAry ={ "op1", "op2", "op3", "op4", "op5", "op6", "op7", "op8", "op9", "op10", "op11", "op12", "op13", "op14", "op15", "op16", "op17", "op18" };
	int index;
	int tapCount;

	void I_UIPanel.open ()
	{
		gameObject.SetActive (true);
		transform.DOLocalMove (new Vector3 (0, 0, 0), 0.5f).SetEase (Ease.Linear);
	}

	void I_UIPanel.close ()
	{
		transform.DOLocalMove (new Vector3 (0, -805, 0), 0.5f).SetEase (Ease.Linear).OnComplete (delegate() {
			gameObject.SetActive (false);
		});
	}

	void I_UIPanel.initData ()
	{
		index = 0;
		Invoke ("playSubTitle", 0.6f);
		tapCount = 0;
		skipAllObj.SetActive (false);
	}

	GameObject I_UIPanel.content {
		get {
			return gameObject;
		}
	}

	void Start ()
	{
		
	}

	void playSubTitle ()
	{
		subTitleAnimator.CrossFade ("openTextAnima", 0);
	}

	public void tapToSkip ()
	{
		tapCount++;
		if (tapCount > 3) {
			skipAllObj.SetActive (true);
		}
		subTitleAnimator.CrossFade ("subTitleStop", 0);
		if (IsInvoking ("playSubTitle")) {
			index++;
			if (index >= subTitleAry.Length) {
				UIMgr.instance.showPanel ("gamePanel");
			}
		} else {
			Invoke ("playSubTitle", 0.3f);
		}
	}

	public void skipAll ()
	{
		UIMgr.instance.showPanel ("gamePanel");
	}

	void Update ()
	{
	}

	public void showNextSubtitle ()
	{
		if (index < subTitleAry.Length) {
			string playStr = LocalizationManager.GetTermTranslation (subTitleAry [index]);
			subTitleTxt.text = playStr;
			if (playStr.Length <= 9) {
				subTitleAnimator.speed = 3f;
			} else if (playStr.Length > 9 && playStr.Length < 25) {
				subTitleAnimator.speed = 2f;
			} else {
				subTitleAnimator.speed = 1f;
			}
			index++;
		} else {
			UIMgr.instance.showPanel ("gamePanel");
		}
	}
}
