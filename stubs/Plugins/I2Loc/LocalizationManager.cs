// Stand-in for the I2 Localization plug-in: the loaded language sources (term -> translation) and the lookup of a term in them.
using System.Collections.Generic;

namespace I2.Loc
{
	public static class LocalizationManager
	{
		public static List<Dictionary<string, string>> Sources = new List<Dictionary<string, string>>();

		public static string GetTermTranslation(string term)
		{
			foreach (Dictionary<string, string> source in Sources)
			{
				string translation;
				if (source.TryGetValue(term, out translation))
					return translation;
			}
			return null;
		}
	}
}
