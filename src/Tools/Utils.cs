/*
 * Random helpers built on UnityEngine.Random.
 */
using UnityEngine;

namespace com.quanera.tools
{
	public class Utils
	{
		/// <summary>
		/// 按權重隨機,權重和為0時返回-1
		/// </summary>
		public static int rollWeight (int[] weights)
		{
			int sum = 0;
			for (int i = 0; i < weights.Length; i++) {
				sum += weights [i];
			}
			if (sum <= 0) {
				return -1;
			}
			// For weights {2, 0, 3}, sum is 5: a roll of 0–1 returns 0 and 2–4 returns 2, and a
			// zero weight is never chosen.
			int roll = Random.Range (0, sum);
			for (int i = 0; i < weights.Length; i++) {
				if (roll < weights [i]) {
					return i;
				}
				roll -= weights [i];
			}
			return -1;
		}

		/// <summary>
		/// 以機率p返回true
		/// </summary>
		public static bool roll (float p)
		{
			// A p of 0.25 gives true about a quarter of the time; p of 0 or less never does.
			return Random.Range (0f, 1f) < p;
		}
	}
}
