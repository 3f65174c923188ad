/*
 * Holds game-wide static state shared across scenes: limits, the current user and stage data, the
 * active in-game manager, tuning values, the country code and the lobby random-menu settings.
 * ResourceLoad wraps Resources.Load with an opt-in path cache. GetSystemLanguage picks the display
 * language from the saved setting or else the device. GetCountryCode fills userCountryCode later,
 * through a locale callback that runs once.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public static class Common {
	public static int maxItemCount = 10;
	public static int maxSingleModeCount = 2;

	public static UserInfo mainUserInfo;
	public static StageData nowStageData;
	public static StageData singleModeData;
	/// <summary>
	/// Set in InGameManager.Awake before any Update, so the gun controller finds the running
	/// manager here.
	/// </summary>
	public static InGameManager InGmaeManager;

	// 총알 비행 속도, 바람 세기 보정값
	public static float flyAdjustValue = 50f;
	public static float windPowerAdjustValue = 0.0025f;

	/// <summary>
	/// Stays "UN" until OnLocaleLoaded replaces it.
	/// </summary>
	public static string userCountryCode = "UN";

	// 로비 진입시 랜덤으로 열리는 메뉴 (누적 확률)
	public static bool isRandomShowedMainMenu = false;
	public static MainLobbyMenu[] randomShowMainMenu = { MainLobbyMenu.TimeRace, MainLobbyMenu.Multi, MainLobbyMenu.ItemShop };
	/// <summary>
	/// Same length and order as randomShowMainMenu.
	/// </summary>
	public static int[] randomShowMainMenuProbability = { 20, 40, 60 };

	static Dictionary<string, UnityEngine.Object> resourceCache = new Dictionary<string, UnityEngine.Object>();

	public static UnityEngine.Object ResourceLoad(string path, FileType fileType = FileType.prefab, bool cache = false) {
		UnityEngine.Object resource;
		// A cached path returns without reloading even when this call passes cache false; only
		// calls with cache true store results.
		if(resourceCache.TryGetValue(path, out resource)) {
			return resource;
		}
		resource = Resources.Load(path);
		if(cache) {
			resourceCache[path] = resource;
		}
		return resource;
	}

	// 설정에서 고른 언어, 없으면 기기 언어
	public static LanguageType GetSystemLanguage() {
		int selectedLanguage = Prefs.GetInt(PrefsKeys.LanguageType, -1);
		if(selectedLanguage >= 0) {
			return (LanguageType)selectedLanguage;
		}
		string systemLanguage = Application.systemLanguage.ToString();
		foreach(LanguageType languageType in Enum.GetValues(typeof(LanguageType))) {
			// Enum names drop their underscores to match Unity's names, so Chinese_Traditional
			// matches ChineseTraditional; a device language with no match falls back to English.
			if(languageType.ToString().Replace("_", "") == systemLanguage) {
				return languageType;
			}
		}
		return LanguageType.English;
	}

	public static string GetDeviceLangByAds() {
		return Application.systemLanguage == SystemLanguage.Korean ? "kr" : "en";
	}

	public static void GetCountryCode() {
		UM_Location.OnLocaleLoaded += OnLocaleLoaded;
		UM_Location.Instance.GetLocale();
	}

	static void OnLocaleLoaded(UM_LocaleInfo locale) {
		UM_Location.OnLocaleLoaded -= OnLocaleLoaded;
		userCountryCode = locale.CountryCode;
	}
}
