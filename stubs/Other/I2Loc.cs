// Stand-in for I2 Localization: the terms come from Languages.txt (Term=Translation per line), which
// ships with the game's code and is copied beside the program.
using System;
using System.Collections.Generic;
using System.IO;

namespace I2.Loc
{
	public static class LocalizationManager
	{
		static Dictionary<string, string> terms;

		static Dictionary<string, string> Terms
		{
			get
			{
				if (terms == null)
				{
					terms = new Dictionary<string, string>();
					foreach (string line in File.ReadAllLines(Path.Combine(AppContext.BaseDirectory, "Languages.txt")))
					{
						int eq = line.IndexOf('=');
						if (eq > 0) terms[line.Substring(0, eq)] = line.Substring(eq + 1);
					}
				}
				return terms;
			}
		}

		/// <summary>The term's translation, or an empty string for a term the file does not hold.</summary>
		public static string GetTermTranslation(string Term, bool FixForRTL = true, int maxLineLengthForRTL = 0)
		{
			string translation;
			return Term != null && Terms.TryGetValue(Term, out translation) ? translation : string.Empty;
		}
	}

	public static class ScriptLocalization
	{
		public static string Get(string Term)
		{
			return LocalizationManager.GetTermTranslation(Term);
		}
	}
}
