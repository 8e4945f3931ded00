// Stand-in for I2 Localization (I2.Loc): the game's English terms, read from Resources/I2Languages.tsv beside the
// program (one term, a tab and its text a line). A term not there comes back as itself.
using System;
using System.Collections.Generic;
using System.IO;

namespace I2.Loc
{
	public static class LocalizationManager
	{
		static Dictionary<string, string> terms;

		public static string GetTermTranslation (string Term)
		{
			if (terms == null) {
				terms = new Dictionary<string, string> ();
				foreach (string line in File.ReadAllLines (Path.Combine (AppContext.BaseDirectory, "Resources", "I2Languages.tsv"))) {
					string[] parts = line.Split ('\t', 2);
					if (parts.Length == 2) {
						terms [parts [0]] = parts [1];
					}
				}
			}
			return terms.TryGetValue (Term, out string text) ? text : Term;
		}
	}

	public static class ScriptLocalization
	{
		public static string Get (string Term)
		{
			return LocalizationManager.GetTermTranslation (Term);
		}
	}
}
