// The player's scenes and UI prefabs: only the objects, names, components and fields the scripts use.
using UnityEngine;

public static partial class Scenes {
	public static void Register() {
		Engine.RegisterScene("0_Intro", BuildIntro);
		Engine.RegisterScene("1_Lobby", BuildLobby);
		Engine.RegisterScene("ADTest", BuildADTest);
		Engine.RegisterPrefab("Prefabs/UI/PopupDialog", BuildPopupDialog);
		Engine.RegisterPrefab("Prefabs/UI/MoreGameContainer", () => new GameObject("MoreGameContainer").AddComponent<MoreGameContainer>().gameObject);
		RegisterInGame();
	}

	static GameObject Node(string name, GameObject parent, bool active = true) {
		GameObject go = new GameObject(name);
		if(parent != null) {
			go.transform.parent = parent.transform;
		}
		go.SetActive(active);
		return go;
	}

	static T Widget<T>(string name, GameObject parent, bool active = true) where T : Component {
		return Node(name, parent, active).AddComponent<T>();
	}

	static GameObject Sprite(string name, GameObject parent, string spriteName) {
		UISprite sprite = Widget<UISprite>(name, parent, false);
		sprite.spriteName = spriteName;
		return sprite.gameObject;
	}

	static void BuildIntro() {
		GameObject uiRoot = Node("UI Root", null);
		IntroLoading intro = Widget<IntroLoading>("IntroLoading", null);
		intro.m_movieTexture = intro.GetComponent<MMT.MobileMovieTexture>();
		intro.camera = Node("Main Camera", null);
		intro.guiCamera = Node("Camera", uiRoot);
		intro.introUIGroup = Node("IntroUIGroup", uiRoot);
		intro.initLoadingUIGroup = Node("InitLoadingUIGroup", uiRoot);
		intro.loadingLabel = Widget<UILabel>("LoadingLabel", intro.initLoadingUIGroup);
		intro.loadingLabelDesc = Widget<UILabel>("LoadingLabelDesc", intro.initLoadingUIGroup);
		intro.versionLabel = Widget<UILabel>("VersionLabel", uiRoot);
		// the consent dialog and its two check marks, seen on the screen as sprites
		intro.applyTextDialog = Sprite("ApplyTextDialog", uiRoot, "dialog");
		intro.topSelected = Sprite("TopSelected", intro.applyTextDialog, "check");
		intro.bottomSelected = Sprite("BottomSelected", intro.applyTextDialog, "check");
	}

	static void BuildLobby() {
		GameObject lobby = Node("MainLobby", Node("UI Root", null));
		Node("CenterAnchor", lobby);
		MainLobbyController controller = lobby.AddComponent<MainLobbyController>();
		controller.loadingTopPanel = Node("LoadingTopPanel", lobby, false);
		controller.mainLobbyButtons = new GameObject[4];
		for(int i = 0 ; i < 4 ; i++) {
			controller.mainLobbyButtons[i] = Node(((SelectedLobbyType)i).ToString(), lobby);
			Sprite("ICONGroup", controller.mainLobbyButtons[i], "icon_" + (SelectedLobbyType)i);
		}
		controller.miniGameButton = Node("MiniGameButton", lobby);

		controller.lobbyViewContainer = Widget<LobbyStageViewContainer>("LobbyStageViewContainer", lobby);
		controller.lobbyViewContainer.stageInfoPopup = Node("StageInfoPopup", controller.lobbyViewContainer.gameObject, false);
		controller.timeRaceViewContainer = Widget<LobbyTimeRaceViewContainer>("LobbyTimeRaceViewContainer", lobby, false);
		controller.multiViewContainer = Widget<LobbyMultiViewContainer>("LobbyMultiViewContainer", lobby, false);
		controller.multiViewContainer.leaveRoomButton = Node("LeaveRoomButton", controller.multiViewContainer.gameObject, false);
		controller.equipmentViewContainer = Widget<EquipmentViewContainer>("EquipmentViewContainer", lobby, false);
		controller.equipmentViewContainer.abilityHelpInfoPopup = Node("AbilityHelpInfoPopup", controller.equipmentViewContainer.gameObject, false);
		controller.settingContainer = Widget<SettingContainer>("SettingContainer", lobby, false);
		controller.settingContainer.languageTypeSelect = Node("LanguageTypeSelect", controller.settingContainer.gameObject, false);
		foreach(string key in SettingContainer.settingKeys) {
			Widget<UISprite>(key, controller.settingContainer.gameObject);
		}
		foreach(LanguageType language in System.Enum.GetValues(typeof(LanguageType))) {
			Widget<UILabel>(language.ToString(), controller.settingContainer.languageTypeSelect).text = language.ToString();
		}
		controller.chargeShopContainer = Widget<ChargeShopContainer>("ChargeShopContainer", lobby, false);
		controller.chargeShopContainer.loadingTopPanel = Node("LoadingTopPanel", controller.chargeShopContainer.gameObject, false);
		controller.packageShopContainer = Widget<PackageShopContainer>("PackageShopContainer", lobby, false);

		controller.crossPromotionBannerPanel = Widget<UIPanel>("CrossPromotionBanner", lobby);
		controller.crossPromotionBannerTexture = Widget<UITexture>("BannerTexture", controller.crossPromotionBannerPanel.gameObject);

		GameObject top = Node("TopGroup", lobby);
		controller.userLevelLabel = Widget<UILabel>("UserLevelLabel", top);
		controller.userExpLabel = Widget<UILabel>("UserExpLabel", top);
		controller.userExpProgressLabel = Widget<UIProgressBar>("UserExpProgressBar", top);
		controller.goldLabel = Widget<UILabel>("GoldLabel", top);
		controller.cashLabel = Widget<UILabel>("CashLabel", top);
		controller.rewardVideoRemainTimeLabel = Widget<UILabel>("RewardVideoRemainTimeLabel", lobby);
		controller.freeCoinButton = Node("FreeCoinButton", lobby);
		Widget<UILabel>("FreeCoinDescLabel", controller.freeCoinButton);
	}

	static void BuildADTest() {
		ADTest adTest = Widget<ADTest>("ADTest", Node("UI Root", null));
		adTest.loadingTopPanel = Node("LoadingTopPanel", adTest.gameObject, false);
		adTest.flag = Widget<UISprite>("Flag", adTest.gameObject);
	}

	static GameObject BuildPopupDialog() {
		GameObject popup = Widget<PopupDialogController>("PopupDialog", null).gameObject;
		Widget<UILabel>("Title", popup);
		Widget<UILabel>("Message", popup);
		Node("Cancel", popup);
		return popup;
	}
}
