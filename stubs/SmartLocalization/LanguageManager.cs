// Stand-in for the SmartLocalization library: reads the game's texts from Resources/Languages.csv,
// a key column, then one column per language code; its first row after the header holds each
// language's native name.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;

namespace SmartLocalization {
	public class SmartCultureInfo {
		public string languageCode;
		public string nativeName;
	}

	public class LanguageManager : MonoBehaviour {
		static LanguageManager instance;
		static string[][] table = File.ReadAllLines(Path.Combine(AppContext.BaseDirectory, "Resources", "Languages.csv")).Select(l => l.Split(',')).ToArray();

		public event Action<LanguageManager> OnChangeLanguage;
		public string defaultLanguage = "en";
		public Dictionary<string, string> RawTextDatabase { get; private set; }

		/// <summary>Made on first use, with the default language loaded.</summary>
		public static LanguageManager Instance {
			get {
				if (instance == null) {
					instance = new GameObject("LanguageManager").AddComponent<LanguageManager>();
					instance.ChangeLanguage(instance.defaultLanguage);
				}
				return instance;
			}
		}

		public static bool HasInstance { get { return instance != null; } }

		public bool IsLanguageSupported(string languageCode) {
			return Array.IndexOf(table[0], languageCode) > 0;
		}

		public string GetSupportedSystemLanguageCode() {
			string code = CultureInfo.CurrentUICulture.TwoLetterISOLanguageName;
			return IsLanguageSupported(code) ? code : "";
		}

		/// <summary>An unsupported code changes nothing.</summary>
		public void ChangeLanguage(string languageCode) {
			int column = Array.IndexOf(table[0], languageCode);
			if (column < 1)
				return;
			RawTextDatabase = table.Skip(1).ToDictionary(row => row[0], row => row[column]);
			OnChangeLanguage?.Invoke(this);
		}

		public string GetTextValue(string key) {
			return RawTextDatabase.TryGetValue(key, out string value) ? value : null;
		}

		public List<SmartCultureInfo> GetSupportedLanguages() {
			return table[0].Skip(1).Select((code, i) => new SmartCultureInfo { languageCode = code, nativeName = table[1][i + 1] }).ToList();
		}
	}
}
