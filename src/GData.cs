/*
 * Keeps values across runs in PlayerPrefs, each property reading or writing its own key on every
 * access, with nothing cached here. addMoney writes the new total and then broadcasts
 * FATESAND_CHANGE with that total as its data.
 */
using UnityEngine;

/// <summary>
/// 跨局資料(PlayerPrefs)
/// </summary>
public static class GData
{
	/// <summary>
	/// 命運之沙
	/// </summary>
	public static float money {
		get { return PlayerPrefs.GetFloat ("money"); }
		set { PlayerPrefs.SetFloat ("money", value); }
	}

	public static string fixMoney {
		// One decimal place, so a total of 12.34 reads "12.3".
		get { return money.ToString ("F1"); }
	}

	public static void addMoney (float num)
	{
		money += num;
		MsgCenter.instance.dispatch (new Message ("FATESAND_CHANGE", null, money));
	}

	public static int deadCount {
		get { return PlayerPrefs.GetInt ("deadCount"); }
		set { PlayerPrefs.SetInt ("deadCount", value); }
	}

	public static int maxDays {
		get { return PlayerPrefs.GetInt ("maxDays"); }
		set { PlayerPrefs.SetInt ("maxDays", value); }
	}

	public static void updateMaxDay (int days)
	{
		// Only ever raises the record; a shorter run leaves it as it was.
		if (days > maxDays) {
			maxDays = days;
		}
	}

	public static int drawCount {
		get { return PlayerPrefs.GetInt ("drawCount"); }
		set { PlayerPrefs.SetInt ("drawCount", value); }
	}

	public static int ssrCount {
		get { return PlayerPrefs.GetInt ("ssrCount"); }
		set { PlayerPrefs.SetInt ("ssrCount", value); }
	}

	/// <summary>
	/// 沒有商品可買
	/// </summary>
	public static bool hasIAP {
		get { return false; }
	}

	public static bool newUser {
		// A missing key reads as 1, so this stays true until tagGameWin writes 0.
		get { return PlayerPrefs.GetInt ("newUser", 1) == 1; }
	}

	public static void tagGameWin ()
	{
		PlayerPrefs.SetInt ("newUser", 0);
	}
}
