// Stand-in for the ad SDKs (AdMob, Unity Ads, AdColony, Vungle): every ad loads at once and plays out, reporting through the SDK's callbacks.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace GoogleMobileAds.Api {
	public class AdSize {
		public static readonly AdSize Banner = new AdSize();
	}

	public enum AdPosition { Top, Bottom }

	public class AdRequest {
		public class Builder {
			public AdRequest Build() => new AdRequest();
		}
	}

	public class AdFailedToLoadEventArgs : EventArgs {
		public string Message;
	}

	public class Reward : EventArgs {
		public string Type;
		public double Amount;
	}

	public class BannerView {
		readonly string id;
		readonly AdPosition position;
		public BannerView(string adUnitId, AdSize size, AdPosition position) { id = adUnitId; this.position = position; }
		public void LoadAd(AdRequest request) { Debug.Log("AdMob banner " + id + " loaded at " + position); }
		public void Show() { Debug.Log("AdMob banner " + id + " shown"); }
		public void Hide() { Debug.Log("AdMob banner " + id + " hidden"); }
		public void Destroy() { Debug.Log("AdMob banner " + id + " destroyed"); }
	}

	public class InterstitialAd {
		readonly string id;
		bool loaded;
		public event EventHandler<EventArgs> OnAdLoaded, OnAdClosed;
		public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
		public InterstitialAd(string adUnitId) { id = adUnitId; }

		public void LoadAd(AdRequest request) {
			loaded = RewardBasedVideoAd.failLoad == null;
			if (loaded) OnAdLoaded?.Invoke(this, EventArgs.Empty);
			else OnAdFailedToLoad?.Invoke(this, new AdFailedToLoadEventArgs { Message = RewardBasedVideoAd.failLoad });
		}
		public bool IsLoaded() => loaded;
		public void Show() {
			Debug.Log("AdMob interstitial " + id + " shown");
			loaded = false;
			OnAdClosed?.Invoke(this, EventArgs.Empty);
		}
	}

	public class RewardBasedVideoAd {
		public static string failLoad; // test hook for all AdMob loads: the failure message, null loads
		public static readonly RewardBasedVideoAd Instance = new RewardBasedVideoAd();
		string id;
		bool loaded;
		public event EventHandler<EventArgs> OnAdLoaded, OnAdClosed;
		public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
		public event EventHandler<Reward> OnAdRewarded;

		public void LoadAd(AdRequest request, string adUnitId) {
			id = adUnitId;
			loaded = failLoad == null;
			if (loaded) OnAdLoaded?.Invoke(this, EventArgs.Empty);
			else OnAdFailedToLoad?.Invoke(this, new AdFailedToLoadEventArgs { Message = failLoad });
		}
		public bool IsLoaded() => loaded;
		public void Show() {
			Debug.Log("AdMob rewarded video " + id + " shown");
			loaded = false;
			// Every shown video pays a fixed reward of type "Reward" and amount 1, and both events
			// fire inside Show; the AdMob SDK takes the reward from the ad unit's settings and
			// raises these events once the user has watched and closed the ad.
			OnAdRewarded?.Invoke(this, new Reward { Type = "Reward", Amount = 1 });
			OnAdClosed?.Invoke(this, EventArgs.Empty);
		}
	}
}

namespace UnityEngine.Advertisements {
	public enum ShowResult { Failed, Skipped, Finished }

	public class ShowOptions {
		public Action<ShowResult> resultCallback;
	}

	public static class Advertisement {
		public static ShowResult? nextResult = ShowResult.Finished; // test hook: what a shown ad reports, null = not ready
		static bool initialized;

		public static void Initialize(string id, bool testMode) {
			initialized = true;
			Debug.Log("Unity Ads initialized: " + id + (testMode ? " (test mode)" : ""));
		}
		public static bool IsReady(string placement) => initialized && nextResult != null;
		public static void Show(string placement, ShowOptions options) {
			Debug.Log("Unity Ads shown: " + placement + " -> " + nextResult);
			// The result callback runs inside Show, whereas Unity Ads calls it only after the ad
			// has finished or failed.
			options.resultCallback(nextResult.Value);
		}
	}
}

public static class AdColony {
	public static bool? videoShown = true; // test hook: OnVideoFinished's argument, null = not available
	public static Action OnVideoStarted;
	public static Action<bool> OnVideoFinished;
	static readonly HashSet<string> zones = new HashSet<string>();

	// each configuration adds its zones
	public static void Configure(string version, string appId, params string[] zoneIds) {
		zones.UnionWith(zoneIds);
		Debug.Log("AdColony configured: " + appId + " zones " + string.Join(",", zoneIds));
	}
	public static bool IsVideoAvailable(string zone) => videoShown != null && zones.Contains(zone);
	public static void ShowVideoAd(string zone) {
		Debug.Log("AdColony video shown: " + zone);
		OnVideoStarted?.Invoke();
		OnVideoFinished?.Invoke(videoShown.Value);
	}
}

public class AdFinishedEventArgs {
	public double TimeWatched, TotalDuration;
	public bool IsCompletedView;
}

public static class Vungle {
	public enum Play { Completed, Skipped, Failed }
	public static Play nextPlay; // test hook: how the next ad ends
	public static event Action onAdStartedEvent;
	public static event Action<AdFinishedEventArgs> onAdFinishedEvent;
	public static event Action<bool> adPlayableEvent; // playability never changes here: the ad is always playable

	public static void init(string androidAppId, string iosAppId, string windowsAppId) {
		Debug.Log("Vungle init: " + androidAppId);
	}
	public static void playAd() => playAd(false, "");
	public static void playAd(bool incentivized, string alertText) {
		Debug.Log("Vungle ad played: " + nextPlay);
		if (nextPlay != Play.Failed) onAdStartedEvent?.Invoke();
		// Durations are fixed here: 15 seconds an ad, 5 seconds watched when skipped, 0 on
		// failure, where Vungle reports the ad's real times.
		double length = nextPlay == Play.Failed ? 0 : 15;
		onAdFinishedEvent?.Invoke(new AdFinishedEventArgs { TotalDuration = length, TimeWatched = nextPlay == Play.Skipped ? 5 : length, IsCompletedView = nextPlay == Play.Completed });
	}
}
