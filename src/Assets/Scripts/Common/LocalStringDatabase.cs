/*
 * Loads localized UI strings from a JSON resource into a key-to-text map for one language and
 * looks them up. If no language was set up yet, the map is built on first use.
 */
using UnityEngine;
using System.Collections.Generic;
using LitJson;

// Data/LocalString.json : { "키": { "English": "...", "Korean": "..." } }
public static class LocalStringDatabase {
	static Dictionary<string, string> localStrings;

	public static void Initialize(LanguageType languageType) {
		localStrings = new Dictionary<string, string>();
		JsonData data = JsonMapper.ToObject(Resources.Load<TextAsset>("Data/LocalString").text);
		string language = languageType.ToString();
		foreach(string key in data.Keys) {
			JsonData texts = data[key];
			// A key lacking the chosen language uses its English text.
			localStrings[key] = (string)(FMUtil.JsonDataContainsKey(texts, language) ? texts[language] : texts["English"]);
		}
	}

	public static string GetString(string key) {
		// 인트로를 거치지 않고 시작한 경우
		if(localStrings == null) {
			Initialize(Common.GetSystemLanguage());
		}
		string text;
		return localStrings.TryGetValue(key, out text) ? text : key;
	}
}
