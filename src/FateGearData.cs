/// <summary>
/// 命運齒輪: 卡片機率加成與SSR命運之沙收入
/// </summary>
public class FateGearData
{
	/// <summary>
	/// One shared instance; earnMoney starts at 10, the other counts at 0.
	/// </summary>
	public static FateGearData fateData = new FateGearData ();
	public int ssr, food, water, medic;
	public int earnMoney = 10;

	public string toString ()
	{
		return "ssr:" + ssr + " food:" + food + " water:" + water + " medic:" + medic + " earnMoney:" + earnMoney;
	}
}
