/*
 * Runs the main lobby scene. It loads game data if the scene opens without it, picks which tab
 * (stage, time race, multi or equipment) opens first, keeps the header labels for level,
 * experience, gold and cash in step with the shared Common.mainUserInfo, and starts the async
 * scene load for stage, single, multi and mini-game play. Reward-video availability is held in
 * isPossibleShowRewardVideo, which FixedUpdate re-checks against a stored timestamp while the
 * player waits. The ad, cloud-save, login and more-game flows pass method names of this component
 * as strings, so control returns here by name. loadingTopPanel acts as the busy overlay during
 * these flows and also blocks the back key.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using CodeStage.AntiCheat.ObscuredTypes;
using System;
using System.Diagnostics;
using Assets.Scripts.Util;
using System.Collections.Generic;

/// <summary>
/// Several public methods here are passed to other components as string names (for example
/// "UpdateUserInfo", "StartSocialCloudSave", "OnCloseMoreGame"). The compiler does not check those
/// strings, so renaming a method breaks its callback with no build error.
/// </summary>
public class MainLobbyController : MonoBehaviour
{

    /// <summary>
    /// Assigned in Awake. It stays null until a lobby has woken, and it points at the most recently
    /// woken lobby.
    /// </summary>
    public static MainLobbyController _instance = null;

    /// <summary>
    /// Busy overlay shown during scene loads, ads, cloud saves and more-game setup. While it is
    /// active, Update ignores the back key entirely.
    /// </summary>
    public GameObject loadingTopPanel;

    /// <summary>
    /// Indexed by (int)SelectedLobbyType, so the array order must match the enum. Every entry needs
    /// a child named "ICONGroup", which the selection code toggles.
    /// </summary>
    public GameObject[] mainLobbyButtons;
    /// <summary>
    /// The content panel that is currently visible. SelectedMainLobbyButton hides it before it
    /// activates the newly chosen one.
    /// </summary>
    public GameObject currentViewTab;
    public GameObject miniGameButton;
    public LobbyStageViewContainer lobbyViewContainer;
    public LobbyTimeRaceViewContainer timeRaceViewContainer;
    public LobbyMultiViewContainer multiViewContainer;
    public EquipmentViewContainer equipmentViewContainer;
    public SettingContainer settingContainer;
    public ChargeShopContainer chargeShopContainer;
    public PackageShopContainer packageShopContainer;

    /// <summary>
    /// SelectedLobbyType.Size serves as the "nothing selected yet" value.
    /// </summary>
    public SelectedLobbyType selectedLobbyType;

    public UIPanel crossPromotionBannerPanel;
    public UITexture crossPromotionBannerTexture;

    /// <summary>
    /// When true, SelectedMainLobbyButton rebuilds the current tab even if it is already selected,
    /// then sets the flag back to false.
    /// </summary>
    public bool stageListReset = false;

	// 상단 표시될 유저 레벨
    public UILabel userLevelLabel;
    // 상단 표시될 유저 경험치
    public UILabel userExpLabel;
    // 상단 표시될 유저 골드
    public UILabel goldLabel;
    // 상단 표시될 유저 캐시
    public UILabel cashLabel;

    /// <summary>
    /// Shows the mm:ss wait until the next reward video. It is visible only while the cooldown
    /// runs.
    /// </summary>
    public UILabel rewardVideoRemainTimeLabel;

    // 상단 표시될 유저 경험치 프로그레스바
    public UIProgressBar userExpProgressLabel;

    /// <summary>
    /// Visible when a reward video can be watched. It swaps visibility with miniGameButton, so only
    /// one of the two is shown at a time.
    /// </summary>
    public GameObject freeCoinButton;

    /// <summary>
    /// 현재 광고 시청 가능 여부
    /// </summary>
    private bool isPossibleShowRewardVideo;


    /// <summary>
    /// 현재 광고 시청 보상 성공 여부
    /// </summary>
    private bool isRewardAdsSuccess;

    /// <summary>
    /// 현재 광고 시청 보상 가격
    /// </summary>
    private int rewardVideoPrice;

    /// <summary>
    /// Name of the method the cloud-save result popup runs on confirm. OnShowLeaderboard and
    /// OnShowAchievement set it before a login check, so the requested screen opens after a
    /// login-triggered save.
    /// </summary>
    string moveSocialMenu = string.Empty;

    void Awake()
    {

        // An empty stage list is taken to mean game data is not loaded yet. In that case prefs,
        // the database and a new UserInfo are created here; otherwise the existing
        // Common.mainUserInfo is kept.
        if (GameDataBase.GetInstance().stageDatase.Count <= 0)
        {
            Prefs.Initialize();
            GameDataBase.GetInstance().LoadData();
            Common.mainUserInfo = new UserInfo();
        }
        // Starting from the Size value guarantees that the first SelectedMainLobbyButton call from
        // Start never matches the early-return check.
        selectedLobbyType = SelectedLobbyType.Size;
        // 스타트 진입시 설정 변경 해야함 리스트 최초 세팅
        this.lobbyViewContainer.gameObject.SetActive(true);
        // Only the stage list starts active. The other containers stay hidden until their tab is
        // selected.
        this.timeRaceViewContainer.gameObject.SetActive(false);
        this.multiViewContainer.gameObject.SetActive(false);
        this.equipmentViewContainer.gameObject.SetActive(false);
        this.settingContainer.gameObject.SetActive(false);
        // The instance is published only after the containers are set up.
        _instance = this;
        isRewardAdsSuccess = false;
        rewardVideoPrice = 0;
        // Fills the free-coin text with the configured reward amount, formatted with thousands
        // separators. It requires a child named "FreeCoinDescLabel" on the button.
        freeCoinButton.transform.FindChild("FreeCoinDescLabel").GetComponent<UILabel>().text = string.Format(LocalStringDatabase.GetString("UI_FreeCoinDesc"), FMUtil.FormatComma(GameDataBase.GetInstance().rewardVideoPrice));
    }

    // Use this for initialization
    void Start()
    {
        // Clears the AI flag that OnStartMultiGame sets before leaving for a match.
        MultiAIManager.Instance.isMultiAIStart = false;
        Common.mainUserInfo.countryCode = Common.userCountryCode;
        // Music that is already playing keeps playing, so the lobby track is only started when
        // nothing is on.
        if (!SoundManager.Instance.IsPlayBGM())
        {
            SoundManager.Instance.PlayBGM(BGMSound.bgm_lobby);
        }

        // Hides the selection icon on every tab from Stage up to the entry before Size.
        // SelectedMainLobbyButton then turns the chosen tab's icon back on.
        for (int i = (int)SelectedLobbyType.Stage; i < (int)SelectedLobbyType.Size; i++)
        {
            mainLobbyButtons[i].transform.FindChild("ICONGroup").gameObject.SetActive(false);
        }

        // The random auto-open runs only when no menu was requested, the player's stage index is
        // 15 or more, and the roll has not been made yet.
        if (MoveOpenMenuManager.Instance.moveMainLobbyMenu == MainLobbyMenu.Size && Common.mainUserInfo.currentStageIndex >= 15 &&  !Common.isRandomShowedMainMenu)
        {
            // Integer Random.Range excludes its upper bound, so rand falls in 1 to 99. The
            // probability table works as ascending cumulative thresholds, and the first entry
            // whose value is at least rand is chosen. For example, with thresholds 30, 60, 99 and
            // a roll of 45, the second menu is picked. If no threshold reaches rand, nothing is
            // picked.
            int rand = UnityEngine.Random.Range(1, 100);
            for(int i = 0; i < Common.randomShowMainMenu.Length; i++)
            {
                if(Common.randomShowMainMenuProbability[i] >= rand)
                {
                    MoveOpenMenuManager.Instance.moveMainLobbyMenu = Common.randomShowMainMenu[i];
                    break;
                }
            }
        }
        // Set whether or not the roll ran, so the random choice is tried at most once while this
        // flag stays true.
        Common.isRandomShowedMainMenu = true;
        // The mode the player just returned from is checked before any requested menu, and branch
        // order decides ties. Each branch creates a new GameObject only so its name can carry the
        // tab type that SelectedMainLobbyButton parses.
        if (GameManager.Instance.gamePlayMode == GamePlayMode.Single_Mode || MoveOpenMenuManager.Instance.moveMainLobbyMenu == MainLobbyMenu.TimeRace)
        {
            SelectedMainLobbyButton(new GameObject("TimeRace"));
        }
        else if ((GameManager.Instance.gamePlayMode >= GamePlayMode.Multi_1 && GameManager.Instance.gamePlayMode <= GamePlayMode.Multi_5) || MoveOpenMenuManager.Instance.moveMainLobbyMenu == MainLobbyMenu.Multi)
        {
            SelectedMainLobbyButton(new GameObject("Multi"));
        }
        else if (MoveOpenMenuManager.Instance.moveMainLobbyMenu == MainLobbyMenu.ItemShop)
        {
            SelectedMainLobbyButton(new GameObject("Equipment"));
        }
        else if (GameObject.Find("Stage") == null || MoveOpenMenuManager.Instance.moveMainLobbyMenu == MainLobbyMenu.Stage)
        {
            SelectedMainLobbyButton(new GameObject("Stage"));
        }
        else
        {
            // If a scene object named "Stage" exists, it is passed instead of a newly created one.
            SelectedMainLobbyButton(GameObject.Find("Stage").gameObject);
        }
        // Consumes the request so it is not applied again the next time the lobby opens.
        MoveOpenMenuManager.Instance.moveMainLobbyMenu = MainLobbyMenu.Size;
        UpdateUserInfo();

        SA.Analytics.Google.Manager.Client.SendScreenHit("MainLobby");

        // The banner starts hidden. CheckFirstShowMoreGame then decides between the banner, the
        // more-game popup, or neither.
        crossPromotionBannerPanel.gameObject.SetActive(false);
        CheckFirstShowMoreGame();

        // A stored time equal to DateTime.MinValue is treated as "never watched", so the free-coin
        // button is available at once. Any other value leaves the decision to FixedUpdate.
        if (Common.mainUserInfo.GetShowRewardVideoTime() == DateTime.MinValue)
        {
            isPossibleShowRewardVideo = true;
            rewardVideoRemainTimeLabel.gameObject.SetActive(false);
            freeCoinButton.gameObject.SetActive(true);
            miniGameButton.gameObject.SetActive(false);
        }
        else
        {
            isPossibleShowRewardVideo = false;
        }

        // An interstitial is shown when the ad game count has been reached and the review popup
        // has been shown at least once. It is also shown whenever the player returns from the
        // single or mini-game mode.
        bool isPopLoading = false;
        if(GameManager.Instance.showedInterstitialAdCount >= GameDataBase.GetInstance().interstitialAdGameCount && Prefs.GetInt(PrefsKeys.ReviewPopupShowCount, 0) > 0)
        {
            isPopLoading = true;
        }

        if (GameManager.Instance.gamePlayMode == GamePlayMode.Single_Mini || GameManager.Instance.gamePlayMode == GamePlayMode.Single_Mode )
        {
            isPopLoading = true;
        }
        if (isPopLoading)
        {
            // The overlay stays up until the ad's CloseInterstitial callback hides it.
            loadingTopPanel.SetActive(true);
            AdManager.Instance.ShowInterstitial(CloseInterstitial);
        }

        // gamePlayMode is reset only after every check above has read it. This keeps the next
        // lobby entry from reacting to the same finished mode.
        GameManager.Instance.gamePlayMode = GamePlayMode.Size;

        //패키지 상품 초기화 요청
        packageShopContainer.PackageShopInitialize();

        // The first-play flag is cleared after CheckFirstShowMoreGame has read it, so that
        // method's first-run branch applies to the first lobby visit only.
        if (Prefs.GetBoolean(PrefsKeys.isFirstPlay, true))
        {
            Prefs.SetBoolean(PrefsKeys.isFirstPlay, false);
        }
    }

    /// <summary>
    /// The cached banner is shown only when its image exists, it has not been shown yet and its
    /// image URL is non-empty. In every other case the regular ad banner is loaded instead.
    /// </summary>
    void CrossPromotionBanner()
    {
        if (null != GameManager.Instance.crossPromotionBannerImage && !GameManager.Instance.crossPromotionBannerShowed && GameManager.Instance.crossPromotionBannerImage_url != string.Empty)
        {
            crossPromotionBannerTexture.mainTexture = GameManager.Instance.crossPromotionBannerImage;
            crossPromotionBannerPanel.gameObject.SetActive(true);
        }
        else
        {
            crossPromotionBannerPanel.gameObject.SetActive(false);
            AdManager.Instance.LoadBanner();
        }
    }

    /// <summary>
    /// Polls only while the cooldown is running. Once the video is available again, polling stops
    /// until AddRewardAds starts a new cooldown.
    /// </summary>
    void FixedUpdate()
    {
        if (!isPossibleShowRewardVideo)
        {
            UpdateRewardAdsTime();
        }
    }

    /// <summary>
    /// 영상 광고 시청 가능한 시간인지 갱신
    /// </summary>
    void UpdateRewardAdsTime()
    {
        // Ready time equals the last watch time plus the configured number of minutes, compared in
        // UTC.
        DateTime endDateTime = Common.mainUserInfo.GetShowRewardVideoTime().AddMinutes(GameDataBase.GetInstance().timePerRewardVideo);
        TimeSpan timeSpan = endDateTime - DateTime.UtcNow;
        // Only the minute and second components are read; hours are not part of the check or the
        // label. A span at or past the ready time has both components at zero or below, so the
        // video becomes available. For 4 minutes 30 seconds left, the label shows "04:30".
        if (timeSpan.Minutes <= 0 && timeSpan.Seconds <= 0)
        {
            isPossibleShowRewardVideo = true;
            rewardVideoRemainTimeLabel.gameObject.SetActive(false);
            miniGameButton.gameObject.SetActive(false);
            freeCoinButton.gameObject.SetActive(true);
        }
        else
        {
            isPossibleShowRewardVideo = false;
            rewardVideoRemainTimeLabel.text = string.Format("{0:D2}:{1:D2}", timeSpan.Minutes, timeSpan.Seconds);
            rewardVideoRemainTimeLabel.gameObject.SetActive(true);
            miniGameButton.gameObject.SetActive(true);
            freeCoinButton.gameObject.SetActive(false);
        }
    }
    
    void Update()
    {
        //뒤로가기 버튼이 눌리면
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            // Back presses are dropped while either loading overlay is showing, so a running load,
            // ad or purchase cannot be interrupted this way.
            if (loadingTopPanel.activeInHierarchy || chargeShopContainer.loadingTopPanel.activeInHierarchy)
            {
                return;
            }
            
            // These lookups find active objects only, so each is null when its panel is closed.
            // The else-if chain below closes the top-most open layer first and reaches the quit
            // prompt only when nothing is open.
            PopupDialogController popupDialog = FindObjectOfType<PopupDialogController>();
            EquipmentViewContainer tempContainer = FindObjectOfType<EquipmentViewContainer>();
            MoreGameContainer moreGameContainer = FindObjectOfType<MoreGameContainer>();
            if (popupDialog != null)
            {
                popupDialog.AndroidBackKey();
            }
            else if (moreGameContainer != null)
            {
                SoundManager.Instance.PlaySFX("sys_back_button", 0f, false);
                moreGameContainer.OnClose();
            }
            else if (this.crossPromotionBannerPanel.gameObject.activeInHierarchy)
            {
                SoundManager.Instance.PlaySFX("sys_back_button", 0f, false);
                OnClickCrossPromotionBannerClose();
            }
            else if (packageShopContainer.gameObject.activeInHierarchy)
            {
                SoundManager.Instance.PlaySFX("sys_back_button", 0f, false);
                packageShopContainer.OnClose();
            }
            else if (settingContainer.languageTypeSelect.gameObject.activeInHierarchy)
            {
                SoundManager.Instance.PlaySFX("sys_back_button", 0f, false);
                settingContainer.OnCloseLanguageTypeSelect();
            }
            else if (settingContainer.gameObject.activeInHierarchy)
            {
                SoundManager.Instance.PlaySFX("sys_back_button", 0f, false);
                settingContainer.OnClickCloseSetting();
            }
            else if (chargeShopContainer.gameObject.activeInHierarchy)
            {
                SoundManager.Instance.PlaySFX("sys_back_button", 0f, false);
                chargeShopContainer.OnClose();
            }
            else if (lobbyViewContainer.stageInfoPopup.gameObject.activeInHierarchy)
            {
                SoundManager.Instance.PlaySFX("sys_back_button", 0f, false);
                lobbyViewContainer.OnCloseStagePopup();
            }
            else if (tempContainer != null && tempContainer.abilityHelpInfoPopup.activeInHierarchy)
            {
                SoundManager.Instance.PlaySFX("sys_back_button", 0f, false);
                tempContainer.OnCloseAbilityInfoPopup();
            }
            else if (multiViewContainer.leaveRoomButton.activeInHierarchy)
            {
                SoundManager.Instance.PlaySFX("sys_back_button", 0f, false);
                multiViewContainer.OnLeaveRoom();
            }
            // 메인 로비에서 뒤로가기시 어플리케이션 종료 확인 팝업 표시
            else
            {
                SoundManager.Instance.PlaySFX("sys_back_button", 0f, false);
                // Confirming the popup runs OnConfirmApplicationQuit on this GameObject by name.
                PopupDialogController.Create(LocalStringDatabase.GetString("UI_ApplicationQuitTitle")
                                              , LocalStringDatabase.GetString("UI_ApplicationQuitMsg")
                                              , PopupType.MB_OKCancle
                                              , gameObject
                                              , "OnConfirmApplicationQuit"
                                              , string.Empty
                                              , string.Empty
                                              , true);
            }
        }
    }
    /// <summary>
    /// 유저 정보 관련 UI 갱신
    /// </summary>
    public void UpdateUserInfo()
    {
        userLevelLabel.text = Common.mainUserInfo.level.ToString();
        userExpLabel.text = Common.mainUserInfo.expValue.ToString();
        goldLabel.text = FMUtil.FormatComma(Common.mainUserInfo.gold);
        cashLabel.text = FMUtil.FormatComma(Common.mainUserInfo.cash);

        // At max level the bar is filled completely and the label reads MAX, replacing the raw
        // experience value set above.
        if (GameDataBase.GetInstance().IsMaxLevel(Common.mainUserInfo.level))
        {
            userExpLabel.text = "MAX";
            userExpProgressLabel.value = 1.0f;
        }
        else
        {
            // Experience is shown within the current level. For example, a displayed value of 30
            // out of 120 gives the label "30/120" and a bar value of 0.25.
            float displayExp = GameDataBase.GetInstance().DisplayExp(Common.mainUserInfo.level, Common.mainUserInfo.expValue);
            float displayNextExp = GameDataBase.GetInstance().DisplayNextExp(Common.mainUserInfo.level);
            userExpLabel.text = string.Format("{0}/{1}", displayExp, displayNextExp);
            userExpProgressLabel.value = displayExp / displayNextExp;
        }
    }

    // 선택된 메인 로비 메뉴 표시설정
    public void SelectedMainLobbyButton(GameObject selectedButton)
    {
        // 한번 선택 되어 있으면 무시
        if (!stageListReset && selectedLobbyType == EnumUtil<SelectedLobbyType>.Parse(selectedButton.name))
            return;

        // The button name must be a SelectedLobbyType member. Unless stageListReset is set,
        // selecting the tab that is already current returns before any change.
        GameObject currentSelectButton;
        // 이전 메뉴는 원래대로
        if (selectedLobbyType != SelectedLobbyType.Size)
        {
            // Skipped on the first call, while the type is still Size. Otherwise the previous
            // tab's tween is rewound and its icon hidden.
            currentSelectButton = mainLobbyButtons[(int)selectedLobbyType];
            UIHelper.ResetForwardTweener(currentSelectButton, false);
            currentSelectButton.transform.FindChild("ICONGroup").gameObject.SetActive(false);
        }
        // The selected type is taken from the button name, so the button's object name must match
        // the enum member exactly.
        selectedLobbyType = EnumUtil<SelectedLobbyType>.Parse(selectedButton.name);
        // 새로 선택된 메뉴는 앞으로 
        currentSelectButton = mainLobbyButtons[(int)selectedLobbyType];
        // Playing the tween in reverse brings the newly selected button to the front and shows its
        // icon.
        UIHelper.ResetReverseTweener(currentSelectButton, false);
        currentSelectButton.transform.FindChild("ICONGroup").gameObject.SetActive(true);

        if (null != currentViewTab)
        {
            currentViewTab.SetActive(false);
        }

        if (selectedLobbyType == SelectedLobbyType.Stage)
        {
            // The stage list is reset each time its tab is chosen, not just the first time.
            lobbyViewContainer.ResetViewContainer();
            currentViewTab = lobbyViewContainer.gameObject;
            currentViewTab.SetActive(true);
        }
        else if (selectedLobbyType == SelectedLobbyType.TimeRace)
        {
            currentViewTab = timeRaceViewContainer.gameObject;
            currentViewTab.SetActive(true);
        }
        else if (selectedLobbyType == SelectedLobbyType.Multi)
        {
            currentViewTab = multiViewContainer.gameObject;
            currentViewTab.SetActive(true);
        }
        else if (selectedLobbyType == SelectedLobbyType.Equipment)
        {
            currentViewTab = equipmentViewContainer.gameObject;
            currentViewTab.SetActive(true);
            // 기본 리플 선택
            if (GameObject.Find("Rifle") == null)
            {
                equipmentViewContainer.OnSelectedMainTab(new GameObject("Rifle"));
            }
            else
            {
                equipmentViewContainer.OnSelectedMainTab(GameObject.Find("Rifle").gameObject);
            }
        }

        // 등장 효과 실행
        if (currentViewTab.activeInHierarchy)
        {
            UIHelper.ResetForwardTweener(currentViewTab, true);
        }

        // The reset flag is one-shot, so later selections go back to ignoring repeated clicks.
        if (stageListReset)
        {
            stageListReset = false;
        }
    }
    // 스테이지 입장
    public void OnEnterStage(StageData selectedStageData)
    {
        // The mode is set before loading so that, back in the lobby, Start can read it to pick the
        // tab.
        GameManager.Instance.gamePlayMode = GamePlayMode.Single_Stage;

        // 게임 씬으로 이동
        StartCoroutine(ChangeScene(selectedStageData));
    }

    // 싱글 모드 시작
    public void OnStartSingleMode()
    {
        // With auto-repair turned on, the rifle is repaired before every mode that leaves the
        // lobby.
        if (Common.mainUserInfo.isAutoRepair == true)
        {
            Common.mainUserInfo.autoRifleRepair();
        }

        StageData selectedStageData = new StageData();
        GameManager.Instance.gamePlayMode = GamePlayMode.Single_Mode;
        selectedStageData.mapSceneName = Common.singleModeData.mapSceneName;
        selectedStageData.windMin = Common.singleModeData.windMin;
        selectedStageData.windMax = Common.singleModeData.windMax;
        // Integer Random.Range(0, 2) returns 0 or 1. A base name "X" therefore becomes "X_0" or
        // "X_1", choosing between two stage variants.
        selectedStageData.stagePrefName = Common.singleModeData.stagePrefName + "_" + UnityEngine.Random.Range(0, 2);
        selectedStageData.limitTime = Common.singleModeData.limitTime;
        selectedStageData.limitBullet = Common.singleModeData.limitBullet;
        selectedStageData.distStart = Common.singleModeData.distStart;
        selectedStageData.distEnd = Common.singleModeData.distEnd;
        selectedStageData.isRushMode = true;
        StartCoroutine(ChangeScene(selectedStageData));
    }

    // 멀티 모드 시작
    public void OnStartMultiGame(GamePlayMode playMode)
    {
        if (Common.mainUserInfo.isAutoRepair == true)
        {
            Common.mainUserInfo.autoRifleRepair();
        }

        StageData selectedStageData = new StageData();
        GameManager.Instance.gamePlayMode = playMode;
        MultiAIManager.Instance.isMultiAIStart = true;
        // Each multi mode picks a map and wind range. Modes 3, 4 and 5 use identical values.
        switch (playMode)
        {
            case GamePlayMode.Multi_1:
                selectedStageData.mapSceneName = "InDoorStadiumMap";
                selectedStageData.windMin = 1f;
                selectedStageData.windMax = 1.2f;
                break;
            case GamePlayMode.Multi_2:
                selectedStageData.mapSceneName = "OutDoorStadiumMap";
                selectedStageData.windMin = 1.5f;
                selectedStageData.windMax = 2f;
                break;
            case GamePlayMode.Multi_3:
                selectedStageData.mapSceneName = "NightCityMap";
                selectedStageData.windMin = 2f;
                selectedStageData.windMax = 2.5f;
                break;
            case GamePlayMode.Multi_4:
                selectedStageData.mapSceneName = "NightCityMap";
                selectedStageData.windMin = 2f;
                selectedStageData.windMax = 2.5f;
                break;
            case GamePlayMode.Multi_5:
                selectedStageData.mapSceneName = "NightCityMap";
                selectedStageData.windMin = 2f;
                selectedStageData.windMax = 2.5f;
                break;
        }
        // MPM 과 MTD 의 스테이지 이름은 만들어 놨으나 읽어 들일수 없음
        if (GameManager.Instance.gamePlayMode > GamePlayMode.Multi_2)
        {
            selectedStageData.stagePrefName = "Stage_" + GamePlayMode.Multi_3;
        }
        else
        {
            selectedStageData.stagePrefName = "Stage_" + GameManager.Instance.gamePlayMode;
        }
        //강제로 멀티 모드 총알 무한
        selectedStageData.limitBullet = 9999;
        StartCoroutine(ChangeScene(selectedStageData));
    }

    // 미니게임 시작
    public void OnStartMiniGame()
    {
        if (Common.mainUserInfo.isAutoRepair == true)
        {
            Common.mainUserInfo.autoRifleRepair();
        }

        // Replaces the shared singleModeData with the mini-game data. OnStartSingleMode reads from
        // this same field.
        Common.singleModeData = GameDataBase.GetInstance().singleMiniDatase;
        StageData selectedStageData = new StageData();
        GameManager.Instance.gamePlayMode = GamePlayMode.Single_Mini;
        selectedStageData.mapSceneName = Common.singleModeData.mapSceneName;
        selectedStageData.windMin = Common.singleModeData.windMin;
        selectedStageData.windMax = Common.singleModeData.windMax;
        selectedStageData.stagePrefName = Common.singleModeData.stagePrefName;
        selectedStageData.limitTime = Common.singleModeData.limitTime;
        selectedStageData.limitBullet = Common.singleModeData.limitBullet;
        selectedStageData.distStart = Common.singleModeData.distStart;
        selectedStageData.distEnd = Common.singleModeData.distEnd;
        selectedStageData.isRushMode = true;
        // Saves the current tab as the requested menu, so Start reopens it when the mini game
        // ends. Equipment is mapped to ItemShop, and an unselected tab falls back to Stage.
        if (selectedLobbyType == SelectedLobbyType.Stage)
        {
            MoveOpenMenuManager.Instance.moveMainLobbyMenu = MainLobbyMenu.Stage;
        }
        else if (selectedLobbyType == SelectedLobbyType.TimeRace)
        {
            MoveOpenMenuManager.Instance.moveMainLobbyMenu = MainLobbyMenu.TimeRace;
        }
        else if (selectedLobbyType == SelectedLobbyType.Multi)
        {
            MoveOpenMenuManager.Instance.moveMainLobbyMenu = MainLobbyMenu.Multi;
        }
        else if (selectedLobbyType == SelectedLobbyType.Equipment)
        {
            MoveOpenMenuManager.Instance.moveMainLobbyMenu = MainLobbyMenu.ItemShop;
        }
        else
        {
            MoveOpenMenuManager.Instance.moveMainLobbyMenu = MainLobbyMenu.Stage;
        }
        StartCoroutine(ChangeScene(selectedStageData));
    }

    /// <summary>
    /// 지정된 전투 씬으로 이동하는 코루틴
    /// </summary>
    /// <param name="stageData">이동하고자 하는 스테이지 정보</param>
    IEnumerator ChangeScene(StageData stageData)
    {
        // Activation is held back, which keeps Unity's loading progress from going past 0.9. Once
        // 0.9 is reached, the stage data is published and then activation is allowed, so the new
        // scene can read Common.nowStageData. The loop exits right away and the switch finishes on
        // its own.
        loadingTopPanel.SetActive(true);
        AsyncOperation asyncSceneOper = UnityEngine.SceneManagement.SceneManager.LoadSceneAsync(stageData.mapSceneName);
        asyncSceneOper.allowSceneActivation = false;
        while (!asyncSceneOper.isDone)
        {
            // 로딩이 끝나면 변경
            if (asyncSceneOper.progress >= 0.9f)
            {
                Common.nowStageData = stageData;
                asyncSceneOper.allowSceneActivation = true;
                SoundManager.Instance.StopBGM();
                break;
            }
            yield return null;
        }
    }

    // 메인 교차 프로모션 이미지 클릭
    public void OnClickCrossPromotionBanner()
    {
        // After opening the link, it runs the same close path, which clears the cached banner so
        // the banner is not offered again.
        Application.OpenURL(GameManager.Instance.crossPromotionBannerLink_url);
        OnClickCrossPromotionBannerClose();
    }
    // 메인 교차 프로모션 이미지 닫기
    public void OnClickCrossPromotionBannerClose()
    {
        this.crossPromotionBannerPanel.gameObject.SetActive(false);
        // Marks the banner as shown and clears its cached image and URLs, so CrossPromotionBanner
        // will take its ad-banner branch from now on.
        GameManager.Instance.crossPromotionBannerShowed = true;

        GameManager.Instance.crossPromotionBannerImage_url = string.Empty;
        GameManager.Instance.crossPromotionBannerImage = null;
        GameManager.Instance.crossPromotionBannerLink_url = string.Empty;
        AdManager.Instance.LoadBanner();
    }

    //OnChargeType 버튼이 클릭 되어 이벤트가 들어옴
    public void OnChargeButton(GameObject button)
    {
        //ShopData.ChargeType 함수를 넘겨준다
        chargeShopContainer.SetShopData(EnumUtil<ShopData.ChargeType>.Parse(button.name), this.gameObject, "UpdateUserInfo");
    }

    // 클라우드 저장 시작
    public void StartSocialCloudSave()
    {
        // 로그인 되어 있는지 체크
        if (UM_GameServiceManager.Instance.ConnectionSate != UM_ConnectionState.CONNECTED)
        {
            // LoginManager is given this method's name as its follow-up. If the service is still
            // not connected, the method returns without showing anything.
            return;
        }

        loadingTopPanel.SetActive(true);
        // EndSocialCloudSave receives the result text when the save finishes.
        GameCloudSaveManager.Instance.SaveToCloud(gameObject, "EndSocialCloudSave");
    }
    // 클라우드 저장 이후 실행
    public void EndSocialCloudSave(string endCloudSaveResultDesc)
    {
        loadingTopPanel.SetActive(false);

        // The confirm action is moveSocialMenu. After a login-triggered save it opens the
        // leaderboard or the achievements screen.
        PopupDialogController.Create(LocalStringDatabase.GetString("UI_DialogTitleMessage")
                                                        , endCloudSaveResultDesc
                                                        , PopupType.MB_OK
                                                        , gameObject
                                                        , moveSocialMenu
                                                        , "OnCancel"
                                                        , string.Empty);
    }

    // 구글 리더보드 요청
    public void OnShowLeaderboard()
    {
        // With no network, a notice is shown and neither login nor the leaderboard is attempted.
        if (Application.internetReachability == NetworkReachability.NotReachable)
        {
            // 네트워크 끊김 안내 표시
            PopupDialogController.Create(LocalStringDatabase.GetString("UI_DialogTitleMessage")
                                            , LocalStringDatabase.GetString("SYSTEM_MSG_UnableConnectNetwork")
                                            , PopupType.MB_OK, null
                                            , "OnConfirm"
                                            , "OnCancel"
                                            , string.Empty);
            return;
        }
        // 로그인 상태 체크
        if (UM_GameServiceManager.Instance.ConnectionSate == UM_ConnectionState.CONNECTED)
        {
            StartShowLeaderboard();
        }
        // 비로그인 상태라면 확인후 리더보드 화면
        else
        {
            // Chain when not logged in: login check, then StartSocialCloudSave, then the
            // EndSocialCloudSave popup, whose confirm calls StartShowLeaderboard.
            moveSocialMenu = "StartShowLeaderboard";
            LoginManager.Instance.LoginCheck(loadingTopPanel, gameObject, "StartSocialCloudSave");
        }
    }
    // 실제 리더보드 화면 표시
    public void StartShowLeaderboard()
    {
        UM_GameServiceManager.Instance.ShowLeaderBoardsUI();
    }

    // 구글 업적 화면 요청
    public void OnShowAchievement()
    {
        if (Application.internetReachability == NetworkReachability.NotReachable)
        {
            // 네트워크 끊김 안내 표시
            PopupDialogController.Create(LocalStringDatabase.GetString("UI_DialogTitleMessage")
                                            , LocalStringDatabase.GetString("SYSTEM_MSG_UnableConnectNetwork")
                                            , PopupType.MB_OK, null
                                            , "OnConfirm"
                                            , "OnCancel"
                                            , string.Empty);
            return;
        }
        // 로그인 상태 체크
        if (UM_GameServiceManager.Instance.ConnectionSate == UM_ConnectionState.CONNECTED)
        {
            StartShowAchievement();
        }
        // 비로그인 상태라면 확인후 Achievement 화면
        else
        {
            // Same chain as the leaderboard, ending in StartShowAchievement.
            moveSocialMenu = "StartShowAchievement";
            LoginManager.Instance.LoginCheck(loadingTopPanel, gameObject, "StartSocialCloudSave");
        }
    }
    // 실제 업적 화면 표시
    public void StartShowAchievement()
    {
        UM_GameServiceManager.Instance.ShowAchievementsUI();
    }

    /// <summary>
    /// 보상형 광고 표시
    /// </summary>
    public void ShowRewardedVideoAd()
    {
        if (Application.internetReachability == NetworkReachability.NotReachable)
        {
            // 네트워크 끊김 안내 표시
            PopupDialogController.Create(LocalStringDatabase.GetString("UI_DialogTitleMessage")
                                            , LocalStringDatabase.GetString("SYSTEM_MSG_UnableConnectNetwork")
                                            , PopupType.MB_OK, null
                                            , "OnConfirm"
                                            , "OnCancel"
                                            , string.Empty);
            return;
        }

        // 광고 시청 가능할 때만 실행
        if (!isPossibleShowRewardVideo)
        {
            // Does nothing while the cooldown is running, even if the button is somehow pressed.
            return;
        }
        // The result and amount are cleared before each ad. SetLoading is passed as the second
        // callback and toggles the overlay.
        loadingTopPanel.SetActive(true);
        isRewardAdsSuccess = false;
        rewardVideoPrice = 0;
        AdManager.Instance.ShowVideoAD(OnAdCallback,SetLoading);
    }

    public void OnAdCallback(AdManager.AdResult adResult, string msg)
    {
        // A full view earns the configured price. Closing early earns nothing and starts no
        // cooldown. Any other result earns half by integer division, so 101 would give 50.
        if (adResult == AdManager.AdResult.Rewarded)
        {
            isRewardAdsSuccess = true;
            rewardVideoPrice = GameDataBase.GetInstance().rewardVideoPrice;
            StartCoroutine(AddRewardAds());
        }
        // 보상 받기 전에 스킵한 경우
        else if (adResult == AdManager.AdResult.Closed)
        {
            isRewardAdsSuccess = false;
            rewardVideoPrice = 0;
            loadingTopPanel.SetActive(false);
        }
        // 오류로 인한 스킵된 경우
        else
        {
            isRewardAdsSuccess = false;
            rewardVideoPrice = GameDataBase.GetInstance().rewardVideoPrice / 2;
            StartCoroutine(AddRewardAds());
        }
    }

    // 보상 지급
    public IEnumerator AddRewardAds()
    {
        // After half a second, the cooldown starts, the gold is added and the header is refreshed.
        // This happens for both full and half rewards.
        yield return new WaitForSeconds(0.5f);
        isPossibleShowRewardVideo = false;
        Common.mainUserInfo.SetShowRewardVideoTime(DateTime.UtcNow);
        Common.mainUserInfo.SetUserGold(rewardVideoPrice, "ShowGoldRewardVideo");

        UpdateUserInfo();

        // 로그인이 안되어 있으면
        if (UM_GameServiceManager.Instance.ConnectionSate != UM_ConnectionState.CONNECTED)
        {
            // Offline from the game service, the result popup is shown at once. Otherwise the
            // cloud save runs first and RewardAdsEndCloudSave shows the popup with the save result
            // appended.
            loadingTopPanel.SetActive(false);

            if (isRewardAdsSuccess)
            {
                PopupDialogController.Create(LocalStringDatabase.GetString("UI_AdRewardSuccessTitle")
                                                , string.Format(LocalStringDatabase.GetString("UI_AdRewardSuccessDesc"), FMUtil.FormatComma(rewardVideoPrice))
                                                , PopupType.MB_OK
                                                , null
                                                , "OnConfirm"
                                                , "OnCancel"
                                                , string.Empty);
            }
            else
            {
                PopupDialogController.Create(LocalStringDatabase.GetString("UI_VideoAdFailTitle")
                                                , string.Format(LocalStringDatabase.GetString("UI_VideoAdFailDesc"), FMUtil.FormatComma(rewardVideoPrice))
                                                , PopupType.MB_OK
                                                , null
                                                , "OnConfirm"
                                                , "OnCancel"
                                                , string.Empty);
            }
        }
        else
        {
            // The loading overlay stays up until RewardAdsEndCloudSave hides it.
            GameCloudSaveManager.Instance.SaveToCloud(gameObject, "RewardAdsEndCloudSave");
        }
    }
    // 보상 결과 표시
    public void RewardAdsEndCloudSave(string endCloudSaveResultDesc)
    {
        // Same popups as the offline path, with the cloud-save result text added on a new line.
        loadingTopPanel.SetActive(false);
        if (isRewardAdsSuccess)
        {
            PopupDialogController.Create(LocalStringDatabase.GetString("UI_AdRewardSuccessTitle")
                                             , string.Format(LocalStringDatabase.GetString("UI_AdRewardSuccessDesc"), FMUtil.FormatComma(rewardVideoPrice))
                                             + " \n" + endCloudSaveResultDesc
                                             , PopupType.MB_OK
                                             , null
                                             , "OnConfirm"
                                             , "OnCancel"
                                             , string.Empty);
        }
        else
        {
            PopupDialogController.Create(LocalStringDatabase.GetString("UI_VideoAdFailTitle")
                                                , string.Format(LocalStringDatabase.GetString("UI_VideoAdFailDesc"), FMUtil.FormatComma(rewardVideoPrice))
                                                + " \n" + endCloudSaveResultDesc
                                                , PopupType.MB_OK
                                                , null
                                                , "OnConfirm"
                                                , "OnCancel"
                                                , string.Empty);
        }
    }

    // 게임 데이터 클라우드 저장/로드
    public void OnGameCloudSave()
    {
        // With no network, a notice is shown before the save prompt appears.
        if (Application.internetReachability == NetworkReachability.NotReachable)
        {
            // 네트워크 끊김 안내 표시
            PopupDialogController.Create(LocalStringDatabase.GetString("UI_DialogTitleMessage")
                                            , LocalStringDatabase.GetString("SYSTEM_MSG_UnableConnectNetwork")
                                            , PopupType.MB_OK, null
                                            , "OnConfirm"
                                            , "OnCancel"
                                            , string.Empty);
            return;
        }
        // Confirming runs StartGameCloudSave by name. Cancel has no handler.
        PopupDialogController.Create(LocalStringDatabase.GetString("UI_CloudGameSaveTitle")
                                                , LocalStringDatabase.GetString("UI_CloudGameSaveDesc")
                                                , PopupType.MB_OKCancle
                                                , gameObject
                                                , "StartGameCloudSave"
                                                , string.Empty,
                                                string.Empty);
    }
    //게임 클라우드 저장 시작
    public void StartGameCloudSave()
    {
        loadingTopPanel.SetActive(true);
        // SetLoading is the completion callback, so it turns off the overlay shown on the line
        // above.
        GameCloudSaveManager.Instance.SaveToCloud(gameObject, "SetLoading", false);
    }
    //로딩 이미지 표시
    public void SetLoading()
    {
        // This is a toggle, not a hide. Each call flips the overlay, so callers must pair show and
        // hide; an unpaired call leaves it in the wrong state.
        if (loadingTopPanel.gameObject.activeInHierarchy)
        {
            loadingTopPanel.SetActive(false);
        }
        else
        {
            loadingTopPanel.SetActive(true);
        }
    }

    // 설정 표시
    public void OnClickSetting()
    {
        // The overlay is handed to the settings panel so it can show the same busy indicator.
        settingContainer.Initialize(loadingTopPanel);
    }
    public void CheckFirstShowMoreGame()
    {
        // On the first play, the banner is closed at once, which clears its data and loads the ad
        // banner. Otherwise the banner is used when there are no more-game packages or the
        // more-game popup was already shown. Failing both, the more-game popup is shown a single
        // time.
        if(Prefs.GetBoolean(PrefsKeys.isFirstPlay, true))
        {
            GameManager.Instance.isFirstShowMoreGame = true;
            OnClickCrossPromotionBannerClose();
        }
        else if(MoreGameManager.Instance.moreGamePackages.Count <= 0 || GameManager.Instance.isFirstShowMoreGame)
        {
            GameManager.Instance.isFirstShowMoreGame = true;
            CrossPromotionBanner();
        }
        else
        {
            // The banner is marked as shown and its data cleared, so it cannot also appear beside
            // the popup.
            GameManager.Instance.crossPromotionBannerShowed = true;

            GameManager.Instance.crossPromotionBannerImage_url = string.Empty;
            GameManager.Instance.crossPromotionBannerImage = null;
            GameManager.Instance.crossPromotionBannerLink_url = string.Empty;

            GameManager.Instance.isFirstShowMoreGame = true;

            // Requires a child named "CenterAnchor". The prefab is loaded from the Resources path
            // shown and parented under that anchor.
            GameObject centerAnchor = transform.FindChild("CenterAnchor").gameObject;
            GameObject moreGameUI = Instantiate(Common.ResourceLoad("Prefabs/UI/MoreGameContainer"), Vector3.zero, Quaternion.identity, centerAnchor.transform) as GameObject;
            // Local scale and position are reset so the popup sits centred and unscaled within the
            // anchor.
            moreGameUI.transform.localScale = new Vector3(1, 1, 1);
            moreGameUI.transform.localPosition = Vector3.zero;
            moreGameUI.GetComponent<MoreGameContainer>().SetMoreGame(gameObject, "OnCloseMoreGame");
        }
    }
    public void OnCloseMoreGame()
    {
        // The ad banner is reloaded here because MoreGame destroys it before opening the popup.
        GameManager.Instance.isFirstShowMoreGame = true;
        AdManager.Instance.LoadBanner();
    }
    public void OnClickMoreGame()
    {
        // The overlay covers the package download and is hidden once Initialize completes.
        loadingTopPanel.SetActive(true);
        StartCoroutine(MoreGame());
    }

    public IEnumerator MoreGame()
    {
        // Waits for the package list to finish loading. With no packages, the platform's own
        // more-games page opens instead of the popup.
        yield return StartCoroutine(MoreGameManager.Instance.Initialize());

        loadingTopPanel.SetActive(false);
        if (MoreGameManager.Instance.moreGamePackages.Count <= 0)
        {
            PlatformToolsManager.Instance.OpenMoregame();
        }
        else
        {
            // The ad banner is destroyed while the popup is open. OnCloseMoreGame loads it again.
            AdManager.Instance.DestroyBanner();

            GameObject centerAnchor = transform.FindChild("CenterAnchor").gameObject;
            GameObject moreGameUI = Instantiate(Common.ResourceLoad("Prefabs/UI/MoreGameContainer"), Vector3.zero, Quaternion.identity, centerAnchor.transform) as GameObject;
            moreGameUI.transform.localScale = new Vector3(1, 1, 1);
            moreGameUI.transform.localPosition = Vector3.zero;
            moreGameUI.GetComponent<MoreGameContainer>().SetMoreGame(gameObject, "OnCloseMoreGame");
        }
    }

    /// <summary>
    /// 어플 종료 확인 팝업창의 확인을 눌렀을 때 어플 종료
    /// </summary>
    void OnConfirmApplicationQuit()
    {

        // The process threads are first copied into a list, and then each ProcessThread object is
        // disposed. After that the current process is killed, and Application.Quit is called last.
        List<ProcessThread> threadsToEnd = new List<ProcessThread>();
        foreach (ProcessThread thread in Process.GetCurrentProcess().Threads)
        {
            threadsToEnd.Add(thread);
        }
        foreach (ProcessThread thread in threadsToEnd)
        {
            thread.Dispose();
        }

        Process.GetCurrentProcess().Kill();

        Application.Quit();
    }

    public void CloseInterstitial()
    {
        // Callback given to ShowInterstitial in Start. It hides the overlay that was shown before
        // the ad.
        loadingTopPanel.SetActive(false);
    }

}
