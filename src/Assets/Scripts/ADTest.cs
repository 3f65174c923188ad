/*
 * Sets up several ad networks and a locale lookup in Start, then lets UI buttons trigger each
 * network and shows every outcome in a popup dialog. Start must run before the button handlers,
 * because it fills adcolony_zoneString and registers the AdColony and Vungle callbacks that those
 * handlers depend on. Rewarded video through AdManager shares loadingTopPanel with OnAdCallback,
 * which hides the panel again on close or failure. The locale reply arrives later through
 * UM_Location and sets the flag sprite once.
 */
using UnityEngine;
using System.IO;
using UnityEngine.Advertisements;
using UnityEngine.SocialPlatforms;

public class ADTest : MonoBehaviour
{
    /// <summary>
    /// Overlay shown while a rewarded ad loads; SetLoading flips it, and OnAdCallback hides it on
    /// close or failure.
    /// </summary>
    public GameObject loadingTopPanel;

    public UISprite flag;

    private string unityAds_Android = "YOUR_UNITY_ADS_ANDROID_GAME_ID";
    private string unityAds_Ios = "YOUR_UNITY_ADS_IOS_GAME_ID";

    private string adcolony_Android = "YOUR_ADCOLONY_ANDROID_APP_ID";
    private string adcolony_zoneString_Android = "YOUR_ADCOLONY_ANDROID_ZONE_ID";

    private string adcolony_Ios = "YOUR_ADCOLONY_IOS_APP_ID";
    private string adcolony_zoneString_Ios = "YOUR_ADCOLONY_IOS_ZONE_ID";

    /// <summary>
    /// Filled in Start from the Android values and read later by OnAdcolony.
    /// </summary>
    private string adcolony_appId = string.Empty;
    private string adcolony_zoneString = string.Empty;

    private string vungle_Android = "YOUR_VUNGLE_ANDROID_APP_ID";
    private string vungle_Ios = "YOUR_VUNGLE_IOS_APP_ID";

    // Use this for initialization
    void Start()
    {
        // 광고 초기화
        AdManager.Instance.Initialize();

        // The country-code table is initialized before the locale request, because OnLocaleLoaded
        // looks up the flag sprite in it.
        CountryCodeDatabase.Initialize();

        // 로케일 정보 이벤트 구독
        UM_Location.OnLocaleLoaded += OnLocaleLoaded;

        // 로케일 정보 요청
        UM_Location.Instance.GetLocale();

        // UnityAds Start
        Advertisement.Initialize(unityAds_Android, true);

        // Adcolony Start
        adcolony_appId = adcolony_Android;
        adcolony_zoneString = adcolony_zoneString_Android;

        AdColony.Configure("1.0", adcolony_appId, adcolony_zoneString);

        // These callbacks are assigned with = rather than added, so they replace any handlers
        // already set on AdColony.
        AdColony.OnVideoStarted = OnVideoStarted;
        AdColony.OnVideoFinished = OnVideoFinished;

        // Vungle Start
        Vungle.init(vungle_Android, vungle_Ios, string.Empty);
        
        Vungle.onAdStartedEvent += onAdStartedEvent;
        Vungle.onAdFinishedEvent += onAdFinishedEvent;
        
        Vungle.adPlayableEvent += adPlayableEvent;
    }

    // 광고보고 보상받기 버튼 클릭
    public void ShowRewardedVideoAd()
    {
        // Shows the panel if it was hidden. SetLoading is also passed as the second argument, so
        // each time AdManager invokes it the panel flips state again.
        SetLoading();
        AdManager.Instance.ShowAD(OnAdCallback, SetLoading);
    }
    
    // 광고 결과를 받는다.
    public void OnAdCallback(AdManager.AdResult adResult, string msg)
    {
        // Rewarded only shows a success popup. Closed only hides the loading panel. Any other
        // result hides the panel and puts msg into a failure popup.
        if(adResult == AdManager.AdResult.Rewarded)
        {
            PopupDialogController.Create("Ad Reward Success", "Success", PopupType.MB_OK, gameObject, string.Empty);
        }
        else if(adResult == AdManager.AdResult.Closed)
        {
            if(loadingTopPanel.gameObject.activeInHierarchy == true)
            {
                loadingTopPanel.SetActive(false);
            }
        }
        else
        {
            if(loadingTopPanel.gameObject.activeInHierarchy == true)
            {
                loadingTopPanel.SetActive(false);
            }
            
            PopupDialogController.Create("Ad Reward Fail", "Fail : " + msg, PopupType.MB_OK);
        }
    }

    /// <summary>
    /// Decides by activeInHierarchy rather than activeSelf, so if a parent is inactive the panel
    /// counts as hidden and SetActive(true) is called.
    /// </summary>
    public void SetLoading()
    {
        if(loadingTopPanel.gameObject.activeInHierarchy == true)
        {
            loadingTopPanel.SetActive(false);
        }
        else
        {
            loadingTopPanel.SetActive(true);
        }
    }

    // 로케일 정보 이벤트
    void OnLocaleLoaded(UM_LocaleInfo locale)
    {
        // 이벤트 제거
        UM_Location.OnLocaleLoaded -= OnLocaleLoaded;

        // The handler removed itself above, so only the first locale reply reaches this popup.
        PopupDialogController.Create("Country", "CountryCode : " + locale.CountryCode + ", DisplayCountry : " + locale.DisplayCountry + ", DisplayLanguage : " + locale.DisplayLanguage, PopupType.MB_OK, gameObject, string.Empty);

        // The flag sprite is looked up by the reported country code in the table initialized in
        // Start.
        flag.spriteName = CountryCodeDatabase.GetNationalFlagName(locale.CountryCode);
    }

    // AdMob Banner 생성
    public void OnBanner()
    {
        AdManager.Instance.LoadBanner();
    }

    // AdMob Banner 숨기기
    public void CloseBanner()
    {
        AdManager.Instance.DestroyBanner();
    }

    // UnityAds
    public void OnUnityAds()
    {
        // Shows the "rewardedVideo" placement only when Unity Ads reports it ready; the result
        // comes back in HandleUnityAdsShowResult.
        if(Advertisement.IsReady("rewardedVideo") == true)
        {
            var options = new ShowOptions { resultCallback = HandleUnityAdsShowResult };
            Advertisement.Show("rewardedVideo", options);   
        }
        else
        {
            PopupDialogController.Create("UnityAds", "AD Not Ready", PopupType.MB_OK);
        }
    }

    void HandleUnityAdsShowResult(ShowResult result)
    {
        // Each ShowResult value maps to its own popup; no reward is granted here.
        switch (result)
        {
            case ShowResult.Finished:
                PopupDialogController.Create("UnityAds", "The ad was successfully shown.", PopupType.MB_OK);
                break;
                
            case ShowResult.Skipped:
                PopupDialogController.Create("UnityAds", "The ad was skipped before reaching the end.", PopupType.MB_OK);
                break;

            case ShowResult.Failed:
                PopupDialogController.Create("UnityAds", "The ad failed to be shown.", PopupType.MB_OK);
                break;
        }
    }

    // Adcolony
    public void OnAdcolony()
    {
        // Uses the zone chosen in Start; completion is reported later through OnVideoFinished.
        if (AdColony.IsVideoAvailable(adcolony_zoneString))
        {
            AdColony.ShowVideoAd(adcolony_zoneString);
        }
        else
        {
            PopupDialogController.Create("Adcolony", "tried to trigger playing an ad, but the video is not available yet.", PopupType.MB_OK);
        }
    }

    // Called when the video begins playing.
    void OnVideoStarted()
    {

    }

    // Called when the video has finished playing.
    void OnVideoFinished(bool ad_shown)
    {
        // ad_shown is not read, so the same popup appears however the video ended.
        PopupDialogController.Create("Adcolony", "Ad Finished.", PopupType.MB_OK);
    }

    // Vungle
    public void OnVungle()
    {
        // Plays without a readiness check; adPlayableEvent reports availability separately.
        Vungle.playAd();
    }

    void onAdStartedEvent()
    {
    }

    void onAdFinishedEvent( AdFinishedEventArgs args )
    {
        // Shows the watched time, total length and completed-view flag taken straight from the
        // event args.
        PopupDialogController.Create("Vungle", "onAdFinishedEvent. watched: " + args.TimeWatched + ", length: " + args.TotalDuration + ", isCompletedView: " + args.IsCompletedView, PopupType.MB_OK);
    }

    void adPlayableEvent( bool playable )
    {
        PopupDialogController.Create("Vungle", "adPlayableEvent: " + playable, PopupType.MB_OK);
    }
}
