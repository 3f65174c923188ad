/*
 * Maps country codes to flag names loaded from a JSON resource, and falls back to the UN entry for
 * unknown codes.
 */
using UnityEngine;
using System.Collections.Generic;
using LitJson;

public static class CountryCodeDatabase {
	static Dictionary<string, string> flagNames = new Dictionary<string, string>();

	public static void Initialize() {
		JsonData data = JsonMapper.ToObject(Resources.Load<TextAsset>("Data/CountryCode").text);
		foreach(string code in data.Keys) {
			flagNames[code] = (string)data[code];
		}
	}

	// 모르는 국가는 UN 국기
	public static string GetNationalFlagName(string code) {
		string flagName;
		// Needs Initialize to have loaded a UN entry, or this lookup throws KeyNotFoundException.
		return flagNames.TryGetValue(code, out flagName) ? flagName : flagNames["UN"];
	}
}
