using UnityEngine;
using UnityEngine.SceneManagement;
using System.Collections;
using System.Collections.Generic;
using System;
using LitJson;
using UM_InnAppsSystem;
using UM_Settings;
using Assets.Scripts.Util;

[RequireComponent(typeof(MMT.MobileMovieTexture))]
public class IntroLoading : MonoBehaviour {
	public GameObject introUIGroup;
	public GameObject initLoadingUIGroup;

	public UILabel loadingLabel;
	public UILabel versionLabel;
	public UILabel loadingLabelDesc;

	public GameObject camera;
	public GameObject guiCamera;

	public List<string> playMovies;
	public int nowPlayMoiveIndex;
	public MMT.MobileMovieTexture m_movieTexture;

	public GameObject applyTextDialog;
	bool isTopEnable = false;
	bool isBottomEnable = false;
	public GameObject topSelected;
	public GameObject bottomSelected;

	void Awake() {
		Input.multiTouchEnabled = false;
		PlatformToolsManager.Instance.Initialize();
		playMovies = new System.Collections.Generic.List<string>();
		introUIGroup.SetActive(false);
		initLoadingUIGroup.SetActive(false);

		float fixedRatio = 16.0f/9.0f;
		float nowRatio = (float)Screen.height/(float)Screen.width;
		if(nowRatio > fixedRatio) {
			Screen.SetResolution(Screen.height/16*9,Screen.height, true);
		}

		QualitySettings.vSyncCount = 0;
		Application.targetFrameRate = 40;

		Debug.Log(PlatformToolsManager.Instance.clientVersion + " " + PlatformToolsManager.Instance.clientVersionCode);
		versionLabel.text = "VER." + PlatformToolsManager.Instance.clientVersion + " " + PlatformToolsManager.Instance.clientVersionCode;

	#if !UNITY_EDITOR
		SA.Analytics.Google.GA_Settings.Instance.IsTestingModeEnabled = false;
		SA.Analytics.Google.Manager.StartTracking();
	#endif
	}

	public void Start() {
		SA.Analytics.Google.Manager.Client.SendScreenHit("Intro");

		Prefs.Initialize();
		LoginManager.Instance.Initialize();
		LocalStringDatabase.Initialize(Common.GetSystemLanguage());
		SocialManager.Instance.Initialize();
		ShowSplash();
	}

	public void OnApplyPrivateTop() {
		isTopEnable = !isTopEnable;
		topSelected.SetActive(isTopEnable);
		if(isBottomEnable && isTopEnable) {
			Prefs.SetBoolean(PrefsKeys.ApplyPrivate, true);
		}
	}

	public void OnApplyPrivateBottom() {
		isBottomEnable = !isBottomEnable;
		bottomSelected.SetActive(isBottomEnable);

		if(isBottomEnable && isTopEnable) {
			Prefs.SetBoolean(PrefsKeys.ApplyPrivate, true);
		}
	}

	public IEnumerator StartLoading() {
		introUIGroup.SetActive(true);
		yield return new WaitForSeconds(2.0f);
		introUIGroup.SetActive(false);
		initLoadingUIGroup.SetActive(true);

		// 이용자 동의 추가
		if(Common.GetDeviceLangByAds() == "kr" && !Prefs.GetBoolean(PrefsKeys.ApplyPrivate, false)) {
			applyTextDialog.SetActive(true);
			while(Prefs.GetBoolean(PrefsKeys.ApplyPrivate, false) == false) {
				yield return null;
			}
		}

		applyTextDialog.SetActive(false);

		if(SoundManager.Instance.IsPlayBGM() == false) {
			SoundManager.Instance.PlayBGM(BGMSound.bgm_lobby);
		}

		SoundManager.Instance.PlaySFX("std_shotready", 0.0f, false);

		StartCoroutine(LoadingText());
		StartCoroutine(GameLoadingStart());

		yield return null;
	}

	public void EndLoginCheck() {
	}


	IEnumerator CheckCrossPromotion () {
		Debug.Log("Banner URL : " + GameDataBase.GetInstance().crossPromotionURL);
		using(WWW www = new WWW(GameDataBase.GetInstance().crossPromotionURL)) {
			yield return www;
			if(string.IsNullOrEmpty(www.error) == true) {
				try {
					JsonData responeData = JsonMapper.ToObject(www.text);

					if(FMUtil.JsonDataContainsKey(responeData, "notilistcnt") == true && (int)responeData["notilistcnt"] > 0) {
						for(int i = 0; i < responeData["notilist"].Count ; i++) {
							string pkgName = (string)responeData["notilist"][i]["id"];
							GameManager.Instance.crossPromotionBannerImage_url = (string)responeData["notilist"][i]["url"] + ".png";
							GameManager.Instance.crossPromotionBannerLink_url = "market://details?id=" + pkgName;
						}
					}
				} catch(Exception) {
					// 응답을 읽을 수 없으면 배너 없이 진행
				}
			}
			www.Dispose();
		}

		Debug.Log("Banner URL : " + GameManager.Instance.crossPromotionBannerImage_url);
		if(GameManager.Instance.crossPromotionBannerImage_url != string.Empty) {
			GameManager.Instance.crossPromotionBannerShowed = false;

			WWW downloadWWW = new WWW(GameManager.Instance.crossPromotionBannerImage_url);
			yield return downloadWWW;
			if(string.IsNullOrEmpty(downloadWWW.error)) {
				if(downloadWWW.texture != null) {
					GameManager.Instance.crossPromotionBannerImage = downloadWWW.texture;
				}
			}

			downloadWWW.Dispose();
			downloadWWW = null;
		} else {
			GameManager.Instance.crossPromotionBannerShowed = true;
		}

		yield return null;
	}

	IEnumerator GameLoadingStart () {
		loadingLabelDesc.text = LocalStringDatabase.GetString("Intro_Loading2");

		SoundManager.Instance.InitializeBGM();
		SoundManager.Instance.PlayBGM(BGMSound.bgm_lobby);

		GameDataBase.GetInstance().LoadData();
		InAppItemIDInitialize();

		loadingLabelDesc.text = LocalStringDatabase.GetString("Intro_Loading3");
		AdManager.Instance.Initialize();

		loadingLabelDesc.text = LocalStringDatabase.GetString("Intro_Loading4");
		MoveOpenMenuManager.Instance.Initialize();
		yield return StartCoroutine(MoreGameManager.Instance.Initialize());

		yield return StartCoroutine(CheckCrossPromotion());

		loadingLabelDesc.text = LocalStringDatabase.GetString("Intro_Loading5");
		Common.mainUserInfo = new UserInfo();
		Common.mainUserInfo.LoadData();

		loadingLabelDesc.text = LocalStringDatabase.GetString("Intro_Loading6");
		VelrovoIABManager.Instance.Initialize();

		yield return new WaitForSeconds(0.5f);
		Common.GetCountryCode();
		yield return new WaitForSeconds(0.5f);
		Common.mainUserInfo.countryCode = Common.userCountryCode;

		loadingLabelDesc.text = LocalStringDatabase.GetString("Intro_Loading7");
		for(int iIndex = 0 ; iIndex < 5 ; iIndex++) {
			Common.ResourceLoad("Prefabs/BulletHole/default_bullethole_" + iIndex, FileType.prefab, true);
		}
		Common.ResourceLoad("Prefabs/Effect/BulletHit_Brick", FileType.prefab, true);

		loadingLabelDesc.text = LocalStringDatabase.GetString("Intro_Loading8");

		SoundManager.Instance.PreloadSFX("voice_missshot");
		for(int iIndex = 1 ; iIndex <= 9 ; iIndex++) {
			SoundManager.Instance.PreloadSFX("voice_"+iIndex);
		}
		for(int iIndex = 0 ; iIndex <= 5 ; iIndex++) {
			SoundManager.Instance.PreloadSFX("voice_high_"+iIndex);
		}
		SoundManager.Instance.PreloadSFX("voice_headshot");
		SoundManager.Instance.PreloadSFX("voice_man_breath");
		SoundManager.Instance.PreloadSFX("std_target_default");

		Common.ResourceLoad("Prefabs/Effect/ReadyEffect", FileType.prefab, true);

		MultiAIManager.Instance.Initialize();

		AsyncOperation asyncSceneOper = SceneManager.LoadSceneAsync("1_Lobby", LoadSceneMode.Single);
		asyncSceneOper.allowSceneActivation = false;
		while(asyncSceneOper.isDone == false) {
			loadingLabelDesc.text = string.Format(LocalStringDatabase.GetString("Intro_Loading9"), asyncSceneOper.progress.ToString("#.#%"));

			if(asyncSceneOper.progress == 0.9f) {
				loadingLabelDesc.text = LocalStringDatabase.GetString("Intro_Loading10");
				asyncSceneOper.allowSceneActivation = true;
			}
			yield return null;
		}
	}

	IEnumerator LoadingText() {
		float currentLoadingTime = 0.0f;

		while(true) {
			loadingLabel.text = LocalStringDatabase.GetString("Intro_Loading1");
			for(int idx = 0 ; idx < currentLoadingTime % 3 ; idx++) {
				loadingLabel.text += ".";
			}

			yield return null;

			currentLoadingTime += Time.deltaTime * 2;
		}
	}

	public void ShowSplash() {
		bool isPlayMoive = PlayNextMoive();
		if(isPlayMoive == false)
			StartCoroutine(StartLoading());
	}

	private bool PlayNextMoive() {
		if(playMovies.Count <= nowPlayMoiveIndex) {
			camera.SetActive(false);
			guiCamera.SetActive(true);
			return false;
		}

		camera.SetActive(true);
		guiCamera.SetActive(false);
        m_movieTexture.AbsolutePath = false;
        m_movieTexture.Path = playMovies[nowPlayMoiveIndex++];
		m_movieTexture.onFinished += OnFinished;
		m_movieTexture.Play();
		return true;
	}

	private void OnFinished(MMT.MobileMovieTexture sender) {
		if(!PlayNextMoive()) {
			camera.SetActive(false);
			guiCamera.SetActive(true);

			ShowSplash();
		}
	}

	void InAppItemIDInitialize() {
		IOSNativeSettings.Instance.InAppProducts.Clear();
		#if UM_BILLING
			UltimateMobileSettings.Instance.InAppProducts.Clear();

			for(int iIndex = 0 ; iIndex < GameDataBase.GetInstance().shopDatase.Count ; iIndex++) {
				if(GameDataBase.GetInstance().shopDatase[iIndex].itemId == "none") continue;

				IOSProductTemplate p1 = new IOSProductTemplate();
				p1.IsOpen = true;
				p1.Id = GameDataBase.GetInstance().shopDatase[iIndex].itemId;
				p1.PriceTier = ISN_InAppPriceTier.Tier1;
				p1.DisplayName = GameDataBase.GetInstance().shopDatase[iIndex].localPrice;
				p1.ProductType = ISN_InAppType.Consumable;
				IOSNativeSettings.Instance.InAppProducts.Add(p1);

				UM_InAppProduct p2 = new UM_InAppProduct();
				p2.IsOpen = true;
				p2.id = GameDataBase.GetInstance().shopDatase[iIndex].itemId;
				p2.Type = UM_InAppType.Consumable;
				p2.PriceTier = ISN_InAppPriceTier.Tier1;
				p2.Texture = null;
				p2.DisplayName = GameDataBase.GetInstance().shopDatase[iIndex].localPrice;
				p2.Description = string.Empty;
				p2.IOSId = GameDataBase.GetInstance().shopDatase[iIndex].itemId;
				p2.AndroidId = string.Empty;
				p2.WP8Id = string.Empty;
				p2.AmazonId = string.Empty;
				UltimateMobileSettings.Instance.AddProduct(p2);
			}

			for(int iIndex = 0 ; iIndex < GameDataBase.GetInstance().packageDatase.Count ; iIndex++) {
				if(GameDataBase.GetInstance().packageDatase[iIndex].itemId == "none") continue;

				IOSProductTemplate p1 = new IOSProductTemplate();
				p1.IsOpen = true;
				p1.Id = GameDataBase.GetInstance().packageDatase[iIndex].itemId;
				p1.PriceTier = ISN_InAppPriceTier.Tier1;
				p1.DisplayName = GameDataBase.GetInstance().packageDatase[iIndex].localPrice;
				p1.ProductType = ISN_InAppType.Consumable;
				IOSNativeSettings.Instance.InAppProducts.Add(p1);

				UM_InAppProduct p2 = new UM_InAppProduct();
				p2.IsOpen = true;
				p2.id = GameDataBase.GetInstance().packageDatase[iIndex].itemId;
				p2.Type = UM_InAppType.Consumable;
				p2.PriceTier = ISN_InAppPriceTier.Tier1;
				p2.Texture = null;
				p2.DisplayName = GameDataBase.GetInstance().packageDatase[iIndex].localPrice;
				p2.Description = string.Empty;
				p2.IOSId = GameDataBase.GetInstance().packageDatase[iIndex].itemId;
				p2.AndroidId = string.Empty;
				p2.WP8Id = string.Empty;
				p2.AmazonId = string.Empty;
				UltimateMobileSettings.Instance.AddProduct(p2);
			}
		#endif
	}
}
