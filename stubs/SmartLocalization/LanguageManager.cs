// Replacement for Smart Localization's LanguageManager, doing its work for real: the texts come
// from Localization/<language>.txt beside the game (plain KEY=text lines; English ships with
// src/). A language with no file keeps the one already loaded.
using System;
using System.Collections.Generic;
using System.IO;

namespace SmartLocalization
{
	public class LanguageManager
	{
		private static LanguageManager instance;
		private readonly Dictionary<string, string> texts = new Dictionary<string, string>();

		public static LanguageManager Instance { get { return instance ?? (instance = new LanguageManager()); } }

		private LanguageManager() { ChangeLanguage("en"); }

		public void ChangeLanguage(string languageCode)
		{
			string path = Path.Combine(AppContext.BaseDirectory, "Localization", languageCode + ".txt");
			if (!File.Exists(path)) return;
			texts.Clear();
			foreach (string line in File.ReadAllLines(path))
			{
				int at = line.IndexOf('=');
				if (at > 0) texts[line.Substring(0, at)] = line.Substring(at + 1).Replace("\\n", "\n");
			}
		}

		/// <summary>The text for key in the loaded language, or null when it has none.</summary>
		public string GetTextValue(string key)
		{
			string text;
			return texts.TryGetValue(key, out text) ? text : null;
		}
	}
}
