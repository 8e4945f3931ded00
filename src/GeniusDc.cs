/*
 * Picks three distinct traits at random, or takes a given list, and folds them into modifier
 * fields that start at zero, with tradeCardNum starting at 1. Each known trait id adds to or
 * scales one field; ids not in the switch are ignored.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 天賦: 每局隨機三個
/// </summary>
public class GeniusDc
{
	static string[] geniusAry = { "strong", "camel", "healthy", "optimist", "lucky", "hunter", "digger", "doctor", "survivor", "businessman", "gambler", "haggler", "sucker", "rich" };
	public List<string> list;
	public int hpcost, watercost, ssrChance, foodChance, waterChance, medicChance, surviveCardChance, moneyBonus;
	public float sickNum, mindChance;
	public float tradeCardNum = 1f;
	public bool isBussinessMan, isGambler;

	public GeniusDc ()
	{
		List<string> pool = new List<string> (geniusAry);
		list = new List<string> ();
		// Removing each pick from the pool keeps the three distinct; the pool holds 14 names, so
		// three can always be drawn.
		for (int i = 0; i < 3; i++) {
			int roll = Random.Range (0, pool.Count);
			list.Add (pool [roll]);
			pool.RemoveAt (roll);
		}
		init ();
	}

	public GeniusDc (List<string> list)
	{
		// The list is kept as given, so a repeated id applies its modifier twice.
		this.list = list;
		init ();
	}

	void init ()
	{
		foreach (string id in list) {
			switch (id) {
			case "strong": hpcost -= 2; break;
			case "camel": watercost -= 2; break;
			case "healthy": sickNum -= 0.03f; break;
			case "optimist": mindChance -= 0.15f; break;
			case "lucky": ssrChance += 3; break;
			case "hunter": foodChance += 10; break;
			case "digger": waterChance += 10; break;
			case "doctor": medicChance += 3; break;
			case "survivor": surviveCardChance += 5; break;
			case "businessman": isBussinessMan = true; break;
			case "gambler": isGambler = true; break;
			// Scaling rather than adding means haggler with sucker gives 1 × 0.8 × 1.25 = 1.0.
			case "haggler": tradeCardNum *= 0.8f; break;
			case "sucker": tradeCardNum *= 1.25f; break;
			case "rich": moneyBonus += 20; break;
			}
		}
	}

	public string getGeniusInfoKey (string id)
	{
		return "g_" + id + "_des";
	}
}
