/*
 * Stores one count per card id in a list indexed by id; a null list becomes twelve zeros. consume
 * and tradeCard change nothing unless the full amount is held.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 背包: 每種卡片的數量
/// </summary>
public class Inv
{
	public List<int> saveData;

	public Inv (List<int> saveData)
	{
		this.saveData = saveData ?? new List<int> (new int[12]);
	}

	public void Add (int id, int num)
	{
		saveData [id] += num;
	}

	public bool consume (int id, int num)
	{
		if (!hasCard (id, num)) {
			return false;
		}
		saveData [id] -= num;
		return true;
	}

	public bool hasCard (int id, int num)
	{
		return saveData [id] >= num;
	}

	public int getCount (int id)
	{
		return saveData [id];
	}

	/// <summary>
	/// 用aNum張aID換一張bID
	/// </summary>
	public bool tradeCard (int aID, int bID, int aNum)
	{
		// With 12 of id 0, tradeCard(0, 6, 10) leaves 2 and adds one id 6; with 9 of id 0 it
		// returns false and changes nothing.
		if (consume (aID, aNum)) {
			Add (bID, 1);
			return true;
		}
		return false;
	}

	public void toString ()
	{
		for (int i = 0; i < saveData.Count; i++) {
			Debug.Log (CardData.getInfo (i) + " x" + saveData [i]);
		}
	}
}
