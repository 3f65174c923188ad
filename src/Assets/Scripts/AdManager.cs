/*
 * Coordinates in-game advertising as a persistent singleton: banners and interstitials come from
 * Google Mobile Ads, and rewarded video comes either from AdMob's reward-based video (ShowAD) or
 * from a random pick among Unity Ads, AdColony and Vungle (ShowVideoAD). Initialize must run
 * first, because it copies the ad IDs from GameDataBase, subscribes the reward-video events and
 * calls AdLoad, which builds the shared AdRequest that the banner and interstitial loads reuse.
 * Callers are answered through two stored delegates: resultCallback reports a load failure or a
 * reward, and closeCallback reports dismissal. Each is set to null after being invoked so that a
 * later event cannot fire it again. adLoadState tracks the shared rewarded-video lifecycle, while
 * the three ShowFail flags let a failing network hand off to one not yet tried.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;


using UnityEngine.SceneManagement;
using UnityEngine.UI;

using GoogleMobileAds.Api;
using UnityEngine.Advertisements;



public class AdManager : MonoBehaviour
{
	#region Init

	private static AdManager _instance;
	/// <summary>
	/// Resolves the singleton lazily: it reuses an AdManager already in the scene, or otherwise
	/// creates a GameObject holding one and marks it DontDestroyOnLoad so it survives scene
	/// changes. An instance found in the scene is not marked persistent here.
	/// </summary>
	public static AdManager Instance
	{
		get
		{
			if (null == _instance)
			{
				_instance = GameObject.FindObjectOfType<AdManager>();

				if (!_instance)
				{
					GameObject go = new GameObject();
					go.name = "AdManager";
					_instance = go.AddComponent(typeof(AdManager)) as AdManager;

					DontDestroyOnLoad(go);
				}
			}

			return _instance;
		}
	}

	/// <summary>
	/// Must run before any Load or Show call, since the ID fields start empty and request is only
	/// built by AdLoad. Only the Android IDs are selected into bannerId, interstitialId and the
	/// AdColony fields; the iOS values are stored but not chosen here.
	/// </summary>
	public void Initialize()
	{
		timer = 0;
		waitingTime = 5;

		IsPlayingBGM = false;
		IsPlayingSFX = false;

		GoogleMobileAdSettings.Instance.Android_BannersUnitId = GameDataBase.GetInstance().admob_Android_Banner;
		GoogleMobileAdSettings.Instance.Android_InterstisialsUnitId = GameDataBase.GetInstance().admob_Android_Interstitial;
		GoogleMobileAdSettings.Instance.IOS_BannersUnitId = GameDataBase.GetInstance().admob_IOS_Banner;
		GoogleMobileAdSettings.Instance.IOS_InterstisialsUnitId = GameDataBase.GetInstance().admob_IOS_Interstitial;

		unityAds_Android = GameDataBase.GetInstance().unityAds_Android;
		unityAds_Ios = GameDataBase.GetInstance().unityAds_IOS;

		adcolony_Android = GameDataBase.GetInstance().adColony_Android_AppID;
		adcolony_zoneString_Android = GameDataBase.GetInstance().adColony_Android_ZoneID;
		adcolony_Ios = GameDataBase.GetInstance().adColony_IOS_AppID;
		adcolony_zoneString_Ios = GameDataBase.GetInstance().adColony_IOS_ZoneID;

		vungle_Android = GameDataBase.GetInstance().vungle_Android;
		vungle_Ios = GameDataBase.GetInstance().vungle_IOS;

		bannerId = GoogleMobileAdSettings.Instance.Android_BannersUnitId;
		interstitialId = GoogleMobileAdSettings.Instance.Android_InterstisialsUnitId;
		videoId = GameDataBase.GetInstance().admob_Android_Video;

		adcolony_appId = adcolony_Android;
		adcolony_zoneString = adcolony_zoneString_Android;

		// SetEvents already calls AdLoad on its first run, which moves the state to Loading, so
		// this second AdLoad passes its guard only if the state has since returned to Already.
		SetEvents();
		AdLoad();
	}

	private void SetEvents()
	{
		// The flag keeps the four RewardBasedVideoAd handlers from being added twice when
		// Initialize runs again; duplicate handlers would invoke the reward and close logic once
		// per subscription.
		if (setRewardEvent == false)
		{
			setRewardEvent = true;
			RewardBasedVideoAd.Instance.OnAdLoaded += OnAdLoaded;
			RewardBasedVideoAd.Instance.OnAdFailedToLoad += OnAdFailedToLoad;
			RewardBasedVideoAd.Instance.OnAdClosed += OnAdClosed;
			RewardBasedVideoAd.Instance.OnAdRewarded += OnAdRewarded;
			AdLoad();
		}
	}
	#endregion

	#region Common
	/// <summary>
	/// Already lets AdLoad start a new request, Loading makes the show coroutines wait, Loaded
	/// permits one show, Show marks an ad in progress, and Failed records an AdMob load error.
	/// </summary>
	private enum AdLoadState
	{
		Already,
		Loading,
		Loaded,
		Show,
		Failed
	}

	#region Banner
	public void LoadBanner()
	{
		if (Application.internetReachability == NetworkReachability.NotReachable)
		{
			return;
		}

		// Uses the request built in AdLoad. Each call replaces the previous bannerView reference
		// without destroying the old view.
		bannerView = new BannerView(bannerId, AdSize.Banner, AdPosition.Top);
		bannerView.LoadAd(request);
	}

	public void ShowBanner()
	{
		if (Application.internetReachability == NetworkReachability.NotReachable || null == bannerView)
		{
			return;
		}

		bannerView.Show();
	}

	public void HideBanner()
	{
		if (null == bannerView)
			return;
		bannerView.Hide();
	}

	public void DestroyBanner()
	{
		if (null == bannerView)
			return;
		bannerView.Destroy();
		// Clearing the reference makes ShowBanner and HideBanner return early instead of calling
		// into a destroyed view.
		bannerView = null;
	}
	#endregion

	#region Interstitial
	public void LoadInterstitial()
	{
		if (Application.internetReachability == NetworkReachability.NotReachable)
		{
			return;
		}

		// Together with the loading flag this makes the call idempotent: an ad already loaded or a
		// load in flight is not replaced.
		if (isLoadedInterstitial)
		{
			return;
		}

		if (isInterstitialLoading)
			return;

		isLoadedInterstitial = false;
		isInterstitialLoading = true;

		if (interstitial != null)
		{
			interstitial = null;
		}

		// The load handlers attach to this instance and are removed again in both the loaded and
		// failed callbacks, so each fires once per load.
		interstitial = new InterstitialAd(interstitialId);

		this.interstitial.OnAdLoaded += OnAdLoadedInterstitial;
		this.interstitial.OnAdFailedToLoad += OnAdFailedToLoadInterstitial;

		// Load the interstitial with the request.
		interstitial.LoadAd(request);
	}

	/// <summary>
	/// 전면광고 보여주기
	/// </summary>
	/// <param name="closeCallback">광고를 수신했거나 광고를 수신 할 수 없는 경우 호출되는 콜백</param>
	public void ShowInterstitial(Action closeCallback)
	{
		// Set before either branch so that OnCloseInterstitial, which returns unless this is true,
		// still runs when no ad can be shown.
		isPlayInterstitial = true;

		this.closeCallback = closeCallback;

		if (interstitial != null)
		{
			interstitial.OnAdClosed += OnCloseInterstitial;
		}

		GameManager.Instance.showedInterstitialAdCount = 0;

		IsPlayingBGM = false;
		IsPlayingSFX = false;

		// Records whether BGM and SFX were on, so CloseInterstitial re-enables only what was muted
		// here. The SFX state is read from the saved setting, which defaults to true.
		IsPlayingBGM = SoundManager.Instance.IsPlayBGM();
		IsPlayingSFX = Prefs.GetBoolean(PrefsKeys.SettingSFX, true);

		if (IsPlayingBGM)
			SoundManager.Instance.SetEnableBGM(false);

		if (IsPlayingSFX)
			SoundManager.Instance.SetEnableSFX(false);


		// With nothing loaded or no network, the close path runs at once, so the caller's callback
		// still fires after the half-second delay and a fresh load is started.
		if (isLoadedInterstitial == false || Application.internetReachability == NetworkReachability.NotReachable)
		{
			OnCloseInterstitial();
		}
		else
		{
			interstitial.Show();
		}
	}

	/// <summary>
	/// Reached either from the ad's OnAdClosed event or directly from ShowInterstitial. The
	/// isPlayInterstitial check turns any second arrival for the same show into a no-op.
	/// </summary>
	public void OnCloseInterstitial(object sender = null, EventArgs args = null)
	{
		//중복방지
		if (isPlayInterstitial == false)
			return;

		Debug.Log("OnCloseInterstitial");

		isPlayInterstitial = false;
		isLoadedInterstitial = false;

		if (interstitial != null)
		{
			interstitial.OnAdClosed -= OnCloseInterstitial;
		}

		StartCoroutine(CloseInterstitial());
	}

	public IEnumerator CloseInterstitial()
	{
		Debug.Log("CloseInterstitial");

		yield return new WaitForSeconds(0.5f);

		// Each channel is restored only if it was playing when the ad started, and it is set back
		// to the saved preference.
		if (IsPlayingBGM == true)
			SoundManager.Instance.SetEnableBGM(Prefs.GetBoolean(PrefsKeys.SettingBGM, true));

		if (IsPlayingSFX == true)
			SoundManager.Instance.SetEnableSFX(Prefs.GetBoolean(PrefsKeys.SettingSFX, true));

		IsPlayingBGM = false;
		IsPlayingSFX = false;

		if (closeCallback != null)
		{
			closeCallback();
			closeCallback = null;
		}

		// Preloads the next interstitial so a later ShowInterstitial has one ready;
		// LoadInterstitial returns early when offline.
		LoadInterstitial();
	}

	public void OnAdLoadedInterstitial(object sender, EventArgs args)
	{
		isLoadedInterstitial = true;
		isInterstitialLoading = false;

		this.interstitial.OnAdLoaded -= OnAdLoadedInterstitial;
		this.interstitial.OnAdFailedToLoad -= OnAdFailedToLoadInterstitial;

		Debug.Log("OnAdLoadedInterstitial");
	}

	public void OnAdFailedToLoadInterstitial(object sender, EventArgs args)
	{
		isLoadedInterstitial = false;
		isInterstitialLoading = false;

		this.interstitial.OnAdLoaded -= OnAdLoadedInterstitial;
		this.interstitial.OnAdFailedToLoad -= OnAdFailedToLoadInterstitial;

		Debug.Log("OnAdFailedToLoadInterstitial");
	}
	#endregion

	#region AD

	/// <summary>
	/// Size is a count sentinel. Random.Range(0, Size) draws 0, 1 or 2 for the three networks, and
	/// Size as the initial selectAds value falls through to the default branches.
	/// </summary>
	private enum SelectAds
	{
		UnityAds,
		Adcolony,
		Vungle,

		Size
	}

	//광고 결과값
	public enum AdResult
	{
		LoadFail,
		Rewarded,
		Closed
	}

	/// <summary>
	/// This is the AdMob rewarded path. When offline only closeCallback runs, and resultCallback is
	/// neither stored nor invoked.
	/// </summary>
	public void ShowAD(Action<AdResult, string> resultCallback, Action closeCallback)
	{
		if (Application.internetReachability == NetworkReachability.NotReachable)
		{
			closeCallback();
			return;
		}

		this.resultCallback = resultCallback;
		this.closeCallback = closeCallback;
		isAdStart = true;

		StartCoroutine(StartShowAd());
	}
	public IEnumerator StartShowAd()
	{
		// Polls once per frame while AdLoad's request is pending. Unlike PlayShowAd, this loop has
		// no timeout.
		while (adLoadState == AdLoadState.Loading)
		{
			yield return new WaitForEndOfFrame();
		}

		if (adLoadState == AdLoadState.Loaded)
		{
			adLoadState = AdLoadState.Show;
			RewardBasedVideoAd.Instance.Show();
		}
		else
		{
			if (resultCallback != null)
			{
				isAdStart = false;

				resultCallback(AdResult.LoadFail, adLoadFailMsg);
				resultCallback = null;

				// Reached after a failed or absent load. The state is moved back to Already so
				// that AdLoad's guard passes and a fresh AdMob request starts.
				if (adLoadState != AdLoadState.Loaded && adLoadState != AdLoadState.Loading)
				{
					adLoadState = AdLoadState.Already;
					AdLoad();
				}
			}
		}
	}

	//광고가 로드되었을 때 호출되는 콜백 메서드
	public void OnAdLoaded(object sender, EventArgs args)
	{
		adLoadState = AdLoadState.Loaded;
	}

	//광고 로드에 실패했을 때 호출되는 콜백 메서드
	public void OnAdFailedToLoad(object sender, AdFailedToLoadEventArgs args)
	{
		adLoadState = AdLoadState.Failed;
		adLoadFailMsg = args.Message;

		Debug.Log("admob : " + args.Message);
	}

	//사용자가 광고를 닫을 때 호출되는 콜백 메서드
	public void OnAdClosed(object sender, EventArgs args)
	{
		isAdStart = false;

		if (closeCallback != null)
		{
			closeCallback();
			closeCallback = null;
		}

		// After a shown ad the state is Show, so a reload begins. If a load is already Loaded or
		// Loading, it is left alone.
		if (adLoadState != AdLoadState.Loaded && adLoadState != AdLoadState.Loading)
		{
			adLoadState = AdLoadState.Already;
			AdLoad();
		}
	}

	//보상 획득시 호출되는 콜백 메서드
	public void OnAdRewarded(object sender, Reward args)
	{
		Debug.Log("User rewarded with: " + args.Amount.ToString() + " " + args.Type);

		if (resultCallback != null)
		{
			resultCallback(AdResult.Rewarded, null);
			resultCallback = null;
		}
	}
	#endregion

	#region VideoAD
	/// <summary>
	/// Forces adLoadState to Loading so that PlayShowAd polls for a ready network. It also clears
	/// the three fail flags so the fallback chain may try every network again.
	/// </summary>
	public void ShowVideoAD(Action<AdResult, string> resultCallback, Action closeCallback)
	{
		if (Application.internetReachability == NetworkReachability.NotReachable)
		{
			isAdStart = false;

			closeCallback();
			return;
		}

		unityAdsShowFail = false;
		adcolonyShowFail = false;
		vungleShowFail = false;

		adLoadState = AdLoadState.Loading;
		timer = 0;

		this.resultCallback = resultCallback;
		this.closeCallback = closeCallback;
		isAdStart = true;

		StartCoroutine(PlayShowAd());
	}

	/// <summary>
	/// Each frame picks a random network and checks whether it is ready. The loop ends when one
	/// reports ready or when the accumulated frame time exceeds waitingTime. For example, with
	/// waitingTime 5 at 60 fps, about 300 draws are made before failure is reported.
	/// </summary>
	public IEnumerator PlayShowAd()
	{
		while (adLoadState == AdLoadState.Loading)
		{
			timer += Time.deltaTime;

			if (timer > waitingTime)
			{
				OnVideoAdFailedToLoad();
				timer = 0;

				break;
			}

			selectAds = (SelectAds)UnityEngine.Random.Range(0, (int)SelectAds.Size);

			switch (selectAds)
			{
				case SelectAds.UnityAds:
					//Check if UnityAds ready before calling buttons    
					if (Advertisement.IsReady(GameDataBase.GetInstance().unityAds_Android_Placement))
						adLoadState = AdLoadState.Loaded;
					else
						adLoadState = AdLoadState.Loading;
					break;
				case SelectAds.Adcolony:
					if (AdColony.IsVideoAvailable(adcolony_zoneString))
						adLoadState = AdLoadState.Loaded;
					else
						adLoadState = AdLoadState.Loading;
					break;
				case SelectAds.Vungle:
					// vungle_Ready starts true, and adPlayableEvent only ever sets it to true.
					if (vungle_Ready)
						adLoadState = AdLoadState.Loaded;
					else
						adLoadState = AdLoadState.Loading;
					break;
				default:
					adLoadState = AdLoadState.Loading;
					break;
			}
			yield return new WaitForEndOfFrame();
		}

		if (adLoadState == AdLoadState.Loaded)
		{
			// Leaving Loading stops any other coroutine still polling on this state; selectAds
			// still holds the network that reported ready.
			adLoadState = AdLoadState.Show;

			switch (selectAds)
			{
				case SelectAds.UnityAds:
					OnUnityAds();
					break;
				case SelectAds.Adcolony:
					OnAdcolony();
					break;
				case SelectAds.Vungle:
					OnVungle();
					break;
				default:
					OnVideoAdFailedToLoad();
					break;
			}
		}
		else
		{
			if (resultCallback != null)
			{
				OnVideoAdFailedToLoad();
			}
		}
	}

	/// <summary>
	/// adLoadFailMsg is written only by the AdMob OnAdFailedToLoad handler, so on the mediated path
	/// it carries whatever that handler last stored, or stays empty.
	/// </summary>
	public void OnVideoAdFailedToLoad()
	{
		isAdStart = false;

		resultCallback(AdResult.LoadFail, adLoadFailMsg);
		resultCallback = null;
	}

	public void OnVideoAdClosed()
	{
		isAdStart = false;

		if (closeCallback != null)
		{
			closeCallback();
			closeCallback = null;
		}
	}

	public void OnVideoAdRewarded()
	{
		if (resultCallback != null)
		{
			resultCallback(AdResult.Rewarded, null);
			resultCallback = null;
		}
	}
	#endregion


	#endregion

	/// <summary>
	/// The body runs only from Already and moves the state to Loading, so repeat calls are ignored
	/// until the state is reset elsewhere. The AdMob rewarded load completes through OnAdLoaded or
	/// OnAdFailedToLoad, and all three mediated networks are initialised on each run.
	/// </summary>
	public void AdLoad()
	{
		if (adLoadState == AdLoadState.Already)
		{
			adLoadState = AdLoadState.Loading;

			request = new AdRequest.Builder().Build();

			//Init
			GoogleMobileAd.Init();

			//Unity Ads
			UnityEngine.Advertisements.Advertisement.Initialize(unityAds_Android, false);

			//Adcolony
			adcolony_appId = adcolony_Android;
			adcolony_zoneString = adcolony_zoneString_Android;

			// Registers a single zone. OnVideoFinished is the only path by which AdColony reports
			// back here.
			AdColony.Configure("1.0", adcolony_appId, new string[] { adcolony_zoneString });
			AdColony.OnVideoStarted = OnVideoStarted;
			AdColony.OnVideoFinished = OnVideoFinished;

			//Vungle
			Vungle.init(vungle_Android, vungle_Ios, string.Empty);

			Vungle.onAdStartedEvent += onAdStartedEvent;

			Vungle.adPlayableEvent += adPlayableEvent;

			Vungle.onAdFinishedEvent += onAdFinishedEvent;
			RewardBasedVideoAd.Instance.LoadAd(request, videoId);
		}

		isLoadedInterstitial = false;
	}

	#region Fields
	private string bannerId = string.Empty;
	private string interstitialId = string.Empty;
	private string videoId = string.Empty;

	private string unityAds_Android = string.Empty;
	private string unityAds_Ios = string.Empty;

	private string adcolony_Android = string.Empty;
	private string adcolony_zoneString_Android = string.Empty;
	private string adcolony_Ios = string.Empty;
	private string adcolony_zoneString_Ios = string.Empty;
	private string adcolony_appId = string.Empty;
	private string adcolony_zoneString = string.Empty;

	private string vungle_Android = string.Empty;
	private string vungle_Ios = string.Empty;

	private bool vungle_Ready = true;

	private float timer = 0;
	private int waitingTime = 5;

	//admob
	AdRequest request, request_test;

	private BannerView bannerView = null;
	private int stansAssetBaanerId = -1;
	private bool isShowStansAssetBaaner = true;

	private InterstitialAd interstitial = null;

	//광고 호출 결과 콜백
	Action<AdResult, string> resultCallback = null;

	//광고 호출 종료 콜백
	Action closeCallback = null;

	private bool setRewardEvent = false;

	/// <summary>
	/// Starts at Already so that the first AdLoad performs the setup.
	/// </summary>
	private AdLoadState adLoadState = AdLoadState.Already;

	private string adLoadFailMsg = string.Empty;

	private SelectAds selectAds = SelectAds.Size;

	/// <summary>
	/// Set to true when a rewarded show is requested, and cleared on close or on load failure.
	/// </summary>
	public bool isAdStart = false;
	private bool unityAdsShowFail = false;
	private bool adcolonyShowFail = false;
	private bool vungleShowFail = false;

	public bool isPlayInterstitial = false;
	public bool isLoadedInterstitial = false;
	public bool isInterstitialLoading = false;

	private bool IsPlayingBGM = false;
	private bool IsPlayingSFX = false;
	#endregion

	#region unityAds
	/// <summary>
	/// Falls back from Unity Ads to AdColony and then to Vungle. Each network sets its own fail
	/// flag before handing off, so the chain never returns to a network that has already failed in
	/// this attempt.
	/// </summary>
	public void OnUnityAds()
	{
		if (Advertisement.IsReady("rewardedVideo"))
		{
			var options = new ShowOptions { resultCallback = HandleUnityAdsShowResult };
			Advertisement.Show("rewardedVideo", options);
		}
		else
		{
			unityAdsShowFail = true;

			if (!adcolonyShowFail)
			{
				OnAdcolony();
			}
			else if (!vungleShowFail)
			{
				OnVungle();
			}
			else
			{
				OnVideoAdRewarded();
			}
		}
	}

	private void HandleUnityAdsShowResult(ShowResult result)
	{
		switch (result)
		{
			case ShowResult.Finished:
				{
					OnVideoAdRewarded();
					break;
				}
			// A skipped ad closes without a reward: closeCallback runs, while resultCallback stays
			// set.
			case ShowResult.Skipped:
				{
					//The ad was skipped before reaching the end.
					OnVideoAdClosed();
					break;
				}
			case ShowResult.Failed:
				{
					unityAdsShowFail = true;

					if (!adcolonyShowFail)
					{
						OnAdcolony();
					}
					else if (!vungleShowFail)
					{
						OnVungle();
					}
					else
					{
						OnVideoAdRewarded();
					}

					break;
				}
		}
	}
	#endregion

	#region adcolony
	public void OnAdcolony()
	{
		if (AdColony.IsVideoAvailable(adcolony_zoneString))
		{
			AdColony.ShowVideoAd(adcolony_zoneString);
		}
		else
		{
			adcolonyShowFail = true;

			if (!unityAdsShowFail)
			{
				OnUnityAds();
			}
			else if (!vungleShowFail)
			{
				OnVungle();
			}
			else
			{
				OnVideoAdRewarded();
			}
		}
	}

	private void OnVideoStarted()
	{

	}

	/// <summary>
	/// ad_shown true is treated as a completed view and rewarded. False counts as an AdColony
	/// failure and hands off, trying Unity Ads first.
	/// </summary>
	private void OnVideoFinished(bool ad_shown)
	{
		if (ad_shown)
		{
			OnVideoAdRewarded();
		}
		else
		{
			adcolonyShowFail = true;

			if (!unityAdsShowFail)
			{
				OnUnityAds();
			}
			else if (!vungleShowFail)
			{
				OnVungle();
			}
			else
			{
				OnVideoAdRewarded();
			}
		}
	}
	#endregion

	#region vungle
	/// <summary>
	/// Plays a non-incentivized ad with empty alert text. The outcome arrives later through
	/// onAdFinishedEvent.
	/// </summary>
	public void OnVungle()
	{
		if (vungle_Ready)
		{
			//Should message user here if you intent to hide native messaging. (default true)
			bool incentivized = false;
			//Display an alert message prior to any incentivized video. (Currently Android Only)
			string incentivizedAlertBodyText = string.Empty;

			Vungle.playAd(incentivized, incentivizedAlertBodyText);
		}
		else
		{
			vungleShowFail = true;

			if (!unityAdsShowFail)
			{
				OnUnityAds();
			}
			else if (!adcolonyShowFail)
			{
				OnAdcolony();
			}
			else
			{
				OnVideoAdRewarded();
			}
		}
	}

	private void onAdStartedEvent()
	{
	}

	private void adPlayableEvent(bool playable)
	{
		if (playable)
		{
			vungle_Ready = playable;
		}
	}

	private void onAdFinishedEvent(AdFinishedEventArgs arg)
	{
		// A full watch with the completion flag set is rewarded. All-zero timing with no
		// completion is treated as a playback failure and falls back to another network. Any other
		// partial view closes without a reward.
		if (arg.TimeWatched == arg.TotalDuration && arg.IsCompletedView)
		{
			OnVideoAdRewarded();
		}
		else if (arg.TimeWatched == 0 && arg.TotalDuration == 0 && !arg.IsCompletedView)
		{
			vungleShowFail = true;

			if (!unityAdsShowFail)
			{
				OnUnityAds();
			}
			else if (!adcolonyShowFail)
			{
				OnAdcolony();
			}
			else
			{
				OnVideoAdRewarded();
			}
		}
		else
		{
			OnVideoAdClosed();
		}
	}
	#endregion
}
