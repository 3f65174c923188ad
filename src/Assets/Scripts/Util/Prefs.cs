/*
 * Names the PlayerPrefs keys used across the game and wraps PlayerPrefs, storing booleans as 1 or
 * 0. Initialize writes the three default-on settings, so later reads without a default see true.
 */
using UnityEngine;

public static class PrefsKeys {
	public const string ApplyPrivate = "ApplyPrivate";
	public const string SettingBGM = "SettingBGM";
	public const string SettingSFX = "SettingSFX";
	public const string Vibrate = "Vibrate";
	public const string isFirstPlay = "isFirstPlay";
	public const string ReviewPopupShowCount = "ReviewPopupShowCount";
	public const string SocialLogin = "SocialLogin";
	public const string LanguageType = "LanguageType";
}

public static class Prefs {
	// 기본값이 켜져 있는 설정 저장
	public static void Initialize() {
		// An existing value is kept, and an unset key becomes true.
		SetBoolean(PrefsKeys.SettingBGM, GetBoolean(PrefsKeys.SettingBGM, true));
		SetBoolean(PrefsKeys.SettingSFX, GetBoolean(PrefsKeys.SettingSFX, true));
		SetBoolean(PrefsKeys.Vibrate, GetBoolean(PrefsKeys.Vibrate, true));
	}

	public static bool GetBoolean(string key, bool def = false) {
		// Only a stored 1 reads as true; any other stored number reads as false.
		return PlayerPrefs.GetInt(key, def ? 1 : 0) == 1;
	}

	public static void SetBoolean(string key, bool value) {
		PlayerPrefs.SetInt(key, value ? 1 : 0);
	}

	public static int GetInt(string key, int def = 0) {
		return PlayerPrefs.GetInt(key, def);
	}

	public static void SetInt(string key, int value) {
		PlayerPrefs.SetInt(key, value);
	}
}
