// Stand-in for Stan's Assets: Google Analytics, Ultimate Mobile (locale, game services, billing), iOS Native and Google Mobile Ad settings.
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

namespace SA.Analytics.Google {
	public class GA_Settings {
		public static readonly GA_Settings Instance = new GA_Settings();
		public bool IsTestingModeEnabled;
	}

	public class Client {
		public void SendScreenHit(string screenName) {
			Debug.Log("GA screen hit: " + screenName);
		}
		/// <summary>
		/// Only logs the event; unlike the plugin's client, nothing is sent to Google Analytics.
		/// </summary>
		public void SendEventHit(string category, string action, string label = null, int value = -1, bool nonInteraction = false) {
			Debug.Log("GA event hit: " + category + " / " + action + " / " + label + " / " + value);
		}
	}

	public static class Manager {
		public static readonly Client Client = new Client();
		public static void StartTracking() {
			Debug.Log("GA tracking started" + (GA_Settings.Instance.IsTestingModeEnabled ? " (testing mode)" : ""));
		}
	}
}

// a using directive needs the namespace to hold a type
namespace UM_InnAppsSystem { internal class Placeholder { } }
namespace UM_Settings { internal class Placeholder { } }

public class UM_LocaleInfo {
	public string CountryCode, DisplayCountry, DisplayLanguage;
}

public class UM_Location {
	public static readonly UM_Location Instance = new UM_Location();
	public static event Action<UM_LocaleInfo> OnLocaleLoaded;

	public void GetLocale() {
		// Reads the .NET current culture instead of the device locale; a culture without a region
		// leaves the country as UN, Unknown.
		var info = new UM_LocaleInfo { CountryCode = "UN", DisplayCountry = "Unknown", DisplayLanguage = Application.systemLanguage.ToString() };
		try {
			var region = new RegionInfo(CultureInfo.CurrentCulture.Name);
			info.CountryCode = region.TwoLetterISORegionName;
			info.DisplayCountry = region.EnglishName;
		} catch (ArgumentException) {
			// invariant or neutral culture: no region
		}
		OnLocaleLoaded?.Invoke(info);
	}
}

public enum UM_ConnectionState { UNDEFINED, CONNECTING, CONNECTED, DISCONNECTED }

public class UM_GameServiceManager {
	public static readonly UM_GameServiceManager Instance = new UM_GameServiceManager();
	UM_ConnectionState state = UM_ConnectionState.UNDEFINED;
	float connectAt;
	readonly Dictionary<string, string> savedGames = new Dictionary<string, string>();

	// sign-in answers on a later frame, as the service does
	public UM_ConnectionState ConnectionSate {
		get {
			// The state becomes CONNECTED once Time.time passes the Connect time, one frame later,
			// so nothing here yields a failed sign-in, unlike the real service, which can fail.
			if (state == UM_ConnectionState.CONNECTING && Time.time > connectAt) {
				state = UM_ConnectionState.CONNECTED;
				Debug.Log("Game service: signed in");
			}
			return state;
		}
	}
	public void Connect() {
		state = UM_ConnectionState.CONNECTING;
		connectAt = Time.time;
	}
	public void Disconnect() {
		state = UM_ConnectionState.DISCONNECTED;
		Debug.Log("Game service: signed out");
	}
	public void ShowLeaderBoardsUI() { Debug.Log("Game service: leaderboards UI opened"); }
	public void ShowAchievementsUI() { Debug.Log("Game service: achievements UI opened"); }

	// done(success, error message or null)
	public void SaveGame(string name, string data, Action<bool, string> done) {
		if (ConnectionSate != UM_ConnectionState.CONNECTED) {
			done(false, "not signed in");
			return;
		}
		savedGames[name] = data;
		Debug.Log("Game service: saved game " + name + " (" + data.Length + " chars)");
		done(true, null);
	}
}

public class UM_InAppPurchaseManager {
	public static readonly UM_InAppPurchaseManager Client = new UM_InAppPurchaseManager();
	public static bool isPaid; // test hook: the store answers unpaid unless a test sets this


	public void Connect() {
		Debug.Log("Billing connected");
	}

	// done(paid)
	public void Purchase(string productId, Action<bool> done) {
		// No store UI appears; the answer is isPaid, given synchronously.
		Debug.Log("Billing: purchase " + productId + (isPaid ? " paid" : " not paid"));
		done(isPaid);
	}
}

public class IOSProductTemplate {
	public string Id;
}

public class IOSNativeSettings {
	public static readonly IOSNativeSettings Instance = new IOSNativeSettings();
	public List<IOSProductTemplate> InAppProducts = new List<IOSProductTemplate>();
}

public class GoogleMobileAdSettings {
	public static readonly GoogleMobileAdSettings Instance = new GoogleMobileAdSettings();
	public string Android_BannersUnitId, Android_InterstisialsUnitId, IOS_BannersUnitId, IOS_InterstisialsUnitId;
}

public static class GoogleMobileAd {
	public static void Init() {
		Debug.Log("GoogleMobileAd init: banner " + GoogleMobileAdSettings.Instance.Android_BannersUnitId + ", interstitial " + GoogleMobileAdSettings.Instance.Android_InterstisialsUnitId);
	}
}
