/*
 * Loads the Languages text asset once, on the first use of Instance, and looks texts up by the
 * system language: Russian picks RUS, and any other language picks ENG. GetText reads the nested
 * dictionaries the JSON parser builds, and Format fills the found text's placeholders.
 */
using System.Collections.Generic;
using UnityEngine;
using Facebook.MiniJSON;

namespace net.priririx.Lang {
	/// <summary>
	/// Texts of Resources/Languages: language, then section, then key.
	/// </summary>
	public class LanguageManager {

		private static LanguageManager instance;

		private Dictionary<string, object> texts;

		private LanguageManager () {
			texts = Json.Deserialize (Resources.Load<TextAsset> ("Languages").text) as Dictionary<string, object>;
		}

		public static LanguageManager Instance {
			get {
				if (instance == null) {
					instance = new LanguageManager ();
				}
				return instance;
			}
		}

		public Languagelist currentLang {
			get {
				return Application.systemLanguage == SystemLanguage.Russian ? Languagelist.RUS : Languagelist.ENG;
			}
		}

		/// <summary>
		/// A key the file does not hold comes back as itself.
		/// </summary>
		public string GetText (string section, string key) {
			// The enum's name, ENG or RUS, is the top-level key; a file without that language
			// throws here.
			Dictionary<string, object> language = (Dictionary<string, object>) texts [currentLang.ToString ()];
			object sectionTexts;
			object text;
			if (language.TryGetValue (section, out sectionTexts) && ((Dictionary<string, object>) sectionTexts).TryGetValue (key, out text)) {
				return (string) text;
			}
			return key;
		}

		public string Format (string section, string key, params object[] args) {
			// A missing key comes back as the key itself, so args are formatted into the key.
			return string.Format (GetText (section, key), args);
		}
	}
}
