/*
 * A dialog that stores itself in intc on Awake; show moves it under the given parent and activates
 * it.
 */
using UnityEngine;

/// <summary>
/// 購買對話框
/// </summary>
public class IAPDialog : MonoBehaviour
{
	public static IAPDialog intc;

	void Awake ()
	{
		intc = this;
	}

	public void show (Transform parent)
	{
		transform.SetParent (parent);
		gameObject.SetActive (true);
	}
}
