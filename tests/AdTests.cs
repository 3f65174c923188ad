/*
 * Drives the game's rewarded-video and interstitial flows through the lobby, the ADTest scene and
 * AdManager. Before a call, the static switches on the ad SDK classes pick each network's outcome:
 * Advertisement.nextResult, AdColony.videoShown, Vungle.nextPlay and RewardBasedVideoAd.failLoad.
 * GameTest sets all of them to success before every test, so a test only changes the outcomes it
 * needs. Results are read from the dumped screen, the user's gold, the loading panel and the log.
 * Play records which ShowVideoAD callback fires when one network is called directly.
 */
using System;
using System.Globalization;
using System.IO;
using GoogleMobileAds.Api;
using UnityEngine;
using UnityEngine.Advertisements;
using Xunit;

public class AdTests : GameTest {
	// ShowVideoAD sets the callbacks; its random pick is stopped so the network called is the one under test.
	static string Play(Action network) { var r = ""; AdManager.Instance.ShowVideoAD((a, m) => r += a, () => r += "Closed"); AdManager.Instance.StopAllCoroutines(); network(); return r; }

	[Fact]
	public void FreeCoinVideoPaysGoldAfterHalfASecondThenCoolsDownAndOfflineShowsTheNetworkPopup() {
		var lobby = StartToLobby();
		// Offline, the request ends at once in the network popup, and the loading panel never
		// opens.
		Application.internetReachability = NetworkReachability.NotReachable;
		lobby.ShowRewardedVideoAd();
		Assert.Contains("Message: Unable to connect to the network.", Screen);
		Assert.False(lobby.loadingTopPanel.activeSelf);
		Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
		// Online, the panel opens and the reward only comes after a delay: there is still no gold
		// at 0.4 seconds, and there are 100 gold by 0.6.
		lobby.ShowRewardedVideoAd();
		Assert.True(lobby.loadingTopPanel.activeSelf);
		Engine.Run(0.4f);
		Assert.Equal(0, (int)Common.mainUserInfo.gold);
		Engine.Run(0.2f);
		string s = Screen;
		Assert.Contains("GoldLabel: 100", s);
		Assert.Contains("Title: Reward", s);
		Assert.Contains("Message: You got 100 gold.", s);
		// A countdown reading 04:5x means a five-minute cooldown started when the reward was paid.
		Assert.Contains("RewardVideoRemainTimeLabel: 04:5", s);
		Assert.DoesNotContain("FreeCoinDescLabel", s);
		Assert.False(lobby.loadingTopPanel.activeSelf);
		// During the cooldown a new request pays nothing and leaves no loading panel up.
		lobby.ShowRewardedVideoAd();
		Engine.Run(1);
		Assert.Equal(100, (int)Common.mainUserInfo.gold);
		Assert.False(lobby.loadingTopPanel.activeSelf);
		// Moving the last show five minutes back ends the cooldown, and a single frame lets the
		// lobby bring back the free-coin label.
		Common.mainUserInfo.SetShowRewardVideoTime(DateTime.UtcNow.AddMinutes(-5));
		Engine.Frame();
		Assert.Contains("FreeCoinDescLabel", Screen);
		Assert.DoesNotContain("RewardVideoRemainTimeLabel", Screen);
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void SkippedUnityAdsOrVungleVideoClosesWithoutGoldAndAllNetworksFailingStillPays() {
		var lobby = StartToLobby();
		AdColony.videoShown = null;
		Vungle.nextPlay = Vungle.Play.Failed;
		Advertisement.nextResult = ShowResult.Skipped; // either pick ends at Unity Ads' skip
		lobby.ShowRewardedVideoAd();
		Engine.Run(1);
		Assert.False(lobby.loadingTopPanel.activeSelf);
		// Unity Ads is now not ready, so Vungle's skip decides the result: the flow closes with no
		// popup and no gold.
		Advertisement.nextResult = null;
		Vungle.nextPlay = Vungle.Play.Skipped;
		lobby.ShowRewardedVideoAd();
		Engine.Run(1);
		Assert.False(lobby.loadingTopPanel.activeSelf);
		Assert.DoesNotContain("PopupDialog", Screen);
		Assert.Equal(0, (int)Common.mainUserInfo.gold);
		// With every network unavailable or failing, the player is still paid 100 gold.
		Vungle.nextPlay = Vungle.Play.Failed;
		lobby.ShowRewardedVideoAd();
		Engine.Run(1);
		Assert.Contains("Message: You got 100 gold.", Screen);
		Assert.Equal(100, (int)Common.mainUserInfo.gold);
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void EachVideoAdGetsTheWholeLoadTimeHoweverManyCameBefore() {
		StartToLobby();
		string r = "";
		// 250 requests 0.05 seconds apart, 12.5 seconds in all, produce no LoadFail, so each
		// request gets its whole load time and earlier requests do not use it up.
		for (int i = 0; i < 250; i++) { AdManager.Instance.ShowVideoAD((a, m) => r += a + " ", () => { }); Engine.Run(0.05f); }
		Assert.DoesNotContain("LoadFail", r);
	}

	[Fact]
	public void EachNetworkFallsBackToTheOthersInOrder() {
		StartToLobby();
		var ads = AdManager.Instance;
		// Unity Ads is not ready and Vungle would skip, yet the result is Rewarded, so the
		// fallback from Unity Ads reaches AdColony's default shown video ahead of Vungle's skip.
		Advertisement.nextResult = null;
		Vungle.nextPlay = Vungle.Play.Skipped;
		Assert.Equal("Rewarded", Play(ads.OnUnityAds));
		Advertisement.nextResult = ShowResult.Failed;
		Assert.Equal("Rewarded", Play(ads.OnUnityAds));
		// AdColony failing, with Unity Ads skipping and Vungle completing, gives Closed, so
		// AdColony falls back to Unity Ads before Vungle; once Unity Ads is also not ready, it
		// goes on to Vungle's skip.
		AdColony.videoShown = null;
		Advertisement.nextResult = ShowResult.Skipped;
		Vungle.nextPlay = Vungle.Play.Completed;
		Assert.Equal("Closed", Play(ads.OnAdcolony));
		Advertisement.nextResult = null;
		Vungle.nextPlay = Vungle.Play.Skipped;
		Assert.Equal("Closed", Play(ads.OnAdcolony));
		// Vungle failing ends at Unity Ads' skip, not at AdColony's shown video, so Vungle tries
		// Unity Ads first.
		AdColony.videoShown = true;
		Advertisement.nextResult = ShowResult.Skipped;
		Vungle.nextPlay = Vungle.Play.Failed;
		Assert.Equal("Closed", Play(ads.OnVungle));
	}

	[Fact]
	public void InterstitialAfterTimeRaceOrMiniGameMutesMusicUntilClosedButNotAfterAStage() {
		StartToLobby();
		string log = Log(() => {
		// Each mode is set as if that game had just ended, then the lobby is reloaded; only the
		// time race and the mini game show an interstitial.
		foreach (var mode in new[] { GamePlayMode.Single_Mode, GamePlayMode.Single_Mini, GamePlayMode.Single_Stage }) {
			GameManager.Instance.gamePlayMode = mode;
			Engine.LoadScene("1_Lobby");
			Engine.Frame();
			// At 0.4 seconds the interstitial has the music muted and the loading panel up; by 0.5
			// seconds the music is back and the panel is closed.
			Engine.Run(0.4f);
			var lobby = Find<MainLobbyController>();
			Assert.Equal(mode == GamePlayMode.Single_Stage, SoundManager.Instance.IsPlayBGM());
			Assert.Equal(mode != GamePlayMode.Single_Stage, lobby.loadingTopPanel.activeSelf);
			Engine.Run(0.1f);
			Assert.True(SoundManager.Instance.IsPlayBGM());
			Assert.False(lobby.loadingTopPanel.activeSelf);
		}
		});
		Assert.Contains("AdMob interstitial", log);
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void BannerAndInterstitialLoadOnlyOnlineAndAFailedInterstitialLoadCanBeRetried() {
		StartToLobby();
		var ads = AdManager.Instance;
		// StartToLobby already loaded and showed a banner, so it is removed first so that the logs
		// start empty.
		ads.DestroyBanner(); // the lobby's
		Application.internetReachability = NetworkReachability.NotReachable;
		// Offline, loading does nothing and logs nothing.
		Assert.Equal("", Log(() => { ads.LoadBanner(); ads.ShowBanner(); ads.LoadInterstitial(); }));
		Assert.False(ads.isLoadedInterstitial);
		Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
		// With no banner loaded, showing and hiding are silent.
		Assert.Equal("", Log(() => { ads.ShowBanner(); ads.HideBanner(); }));
		// Exactly four lines are logged: load at the top, show, hide and destroy; the second
		// destroy finds nothing left and logs nothing.
		Assert.Matches("^AdMob banner \\S+ loaded at Top\n.* shown\n.* hidden\n.* destroyed\n$", Log(() => { ads.LoadBanner(); ads.ShowBanner(); ads.HideBanner(); ads.DestroyBanner(); ads.DestroyBanner(); }));
		// Here the interstitial load reads RewardBasedVideoAd.failLoad, so a failed load leaves
		// isLoadedInterstitial false and a later call loads again.
		RewardBasedVideoAd.failLoad = "No fill";
		ads.LoadInterstitial();
		Assert.False(ads.isLoadedInterstitial);
		RewardBasedVideoAd.failLoad = null;
		ads.LoadInterstitial();
		Assert.True(ads.isLoadedInterstitial);
	}

	[Fact]
	public void AdTestRewardedVideoShowsTheLoadFailureThenSuccessOnceReloaded() {
		// The scene's first load fails and failLoad is cleared afterwards: the first show reports
		// that failure and loads again, so the second show succeeds.
		RewardBasedVideoAd.failLoad = "No fill";
		Engine.LoadScene("ADTest");
		Engine.Frame();
		var test = Find<ADTest>();
		RewardBasedVideoAd.failLoad = null;
		test.ShowRewardedVideoAd();
		Assert.Contains("Title: Ad Reward Fail", Screen);
		Assert.Contains("Message: Fail : No fill", Screen);
		Assert.False(test.loadingTopPanel.activeSelf);
		test.ShowRewardedVideoAd();
		Assert.Contains("Title: Ad Reward Success", Screen);
		Assert.False(test.loadingTopPanel.activeSelf);
	}

	[Fact]
	public void AdTestShowsTheLocaleAndFlagAndEachNetworksResult() {
		var culture = CultureInfo.CurrentCulture;
		// The culture is French only while the scene loads, which is when the country popup and
		// the flag are set.
		CultureInfo.CurrentCulture = new CultureInfo("fr-FR");
		Engine.LoadScene("ADTest");
		Engine.Frame();
		CultureInfo.CurrentCulture = culture;
		var test = Find<ADTest>();
		test.OnUnityAds();
		test.OnAdcolony();
		test.OnVungle();
		// After one call to each network with the default outcomes, Unity Ads is made not ready,
		// so the fourth call gives "AD Not Ready".
		Advertisement.nextResult = null;
		test.OnUnityAds();
		string s = Screen;
		Assert.Contains("Title: Country", s);
		Assert.Contains("Message: CountryCode : FR, DisplayCountry : France", s);
		Assert.Contains("Flag (sprite): flag_fr", s);
		Assert.Contains("Message: The ad was successfully shown.", s);
		Assert.Contains("Message: Ad Finished.", s);
		Assert.Contains("Message: onAdFinishedEvent. watched: 15, length: 15, isCompletedView: True", s);
		Assert.Contains("Message: AD Not Ready", s);
		Assert.Empty(Engine.Errors);
	}
}
