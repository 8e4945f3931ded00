/*
 * Holds static card tables keyed by card id and turns an id into its localized name, optionally
 * wrapped in a rich-text color tag. getInfo reads the term "card" plus the id, so id 3 reads term
 * "card3".
 */
using System.Collections.Generic;
using I2.Loc;

/// <summary>
/// 卡片資料: 0-4 N,N+,R,R+,SR 5 SSR 6食物 7水 8維他命 9退燒藥 10抗生素 11香菸
/// </summary>
public class CardData
{
	/// <summary>
	/// One color per card id 0 to 11; getInfo indexes this only when isColor is set, so an id past
	/// 11 fails only then.
	/// </summary>
	static string[] colorAry = { "#ffffff", "#9ad6ff", "#4fa3ff", "#b36bff", "#ff9c2a", "#ff3d3d", "#8fd16a", "#59c7ff", "#ffd24a", "#ff8a8a", "#7affc8", "#c8c8c8" };
	/// <summary>
	/// 可賣出卡片的基礎價格
	/// </summary>
	public static Dictionary<int, int> basePriceDc = new Dictionary<int, int> () { { 6, 20 }, { 7, 20 }, { 8, 40 }, { 9, 40 }, { 10, 40 }, { 11, 30 } };
	/// <summary>
	/// 換一件物品要付的普通卡數量
	/// </summary>
	public static Dictionary<int, int> baseTradeDc = new Dictionary<int, int> () { { 0, 10 }, { 1, 7 }, { 2, 5 }, { 3, 3 }, { 4, 2 } };

	public static string getInfo (int id, bool isColor = false)
	{
		string info = LocalizationManager.GetTermTranslation ("card" + id);
		if (isColor) {
			return "<color=" + colorAry [id] + ">" + info + "</color>";
		}
		return info;
	}
}
