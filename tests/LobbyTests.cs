/*
 * Exercises the lobby: the Korean first-start consent, the cross-promotion and more-games answers
 * read from files, tabs, the charge shop, settings, the back key, the play entries, auto repair
 * and game-service sign-in. Tests check the dumped screen, the captured log and the save reloaded
 * through UserInfo. Played and Serving are the shared helpers, and Serving restores the answer
 * file even when the action fails.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class LobbyTests : GameTest {
	// the map scene loaded with the stage, then back to the lobby
	static MainLobbyController Played(string map, string stagePref) {
		// 0.1 seconds is enough for the entry's scene load, and the stage is matched by the prefix
		// of its pref name.
		Engine.Run(0.1f); Assert.Equal(map, Engine.SceneName); Assert.StartsWith(stagePref, Common.nowStageData.stagePrefName);
		Engine.LoadScene("1_Lobby"); Engine.Frame(); return Find<MainLobbyController>();
	}

	// the promotion server's answer in file replaced by text while a runs
	static void Serving(string file, string text, Action a) {
		// The answer file lies under the test binaries' base directory, and its text is kept so it
		// can be restored.
		string path = Path.Combine(AppContext.BaseDirectory, "PromotionServer", file), served = File.ReadAllText(path);
		File.WriteAllText(path, text);
		try { a(); } finally { File.WriteAllText(path, served); }
	}

	[Fact]
	public void KoreanIntroWaitsUntilBothConsentBoxesAreTickedThenLoadsTheLobby() {
		Application.systemLanguage = SystemLanguage.Korean;
		Engine.LoadScene("0_Intro");
		Engine.Run(6);
		var intro = Find<IntroLoading>();
		// Korean as the system language brings up the consent dialog, and the first six seconds
		// stop there.
		Assert.True(intro.applyTextDialog.activeSelf);
		// Ticking the top box twice un-ticks it, so with only the bottom box ticked, six more
		// seconds stay in the intro.
		intro.OnApplyPrivateTop();
		intro.OnApplyPrivateTop();
		intro.OnApplyPrivateBottom();
		Engine.Run(6);
		Assert.Equal("0_Intro", Engine.SceneName);
		Assert.False(intro.topSelected.activeSelf);
		Assert.True(intro.bottomSelected.activeSelf);
		intro.OnApplyPrivateTop();
		Engine.Run(6);
		Assert.Equal("1_Lobby", Engine.SceneName);
		Assert.Contains("FreeCoinDescLabel: 영상 보고 100 골드", Screen);
		// A second start reaches the lobby within the default six seconds, so the given consent is
		// not asked for again.
		StartToLobby();
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void CrossPromotionBannerShowsAtALaterStartWhenTheMoreGamesListIsEmptyAndOpensTheStoreLink() {
		// Only a start after the first play shows promotion content, and an empty more-games list
		// lets the banner show instead.
		Prefs.SetBoolean(PrefsKeys.isFirstPlay, false);
		MainLobbyController lobby = null;
		Serving("moregame.json", "{\"notilistcnt\":0}", () => lobby = StartToLobby());
		Assert.Null(Find<MoreGameContainer>());
		Assert.Contains("CrossPromotionBanner/BannerTexture (texture): banner\n", Screen);
		// The click opens the store link from the served answer and hides the banner, and a
		// reloaded lobby does not bring it back.
		Assert.Contains("OpenURL: market://details?id=com.example.othergame", Log(lobby.OnClickCrossPromotionBanner));
		Assert.False(lobby.crossPromotionBannerPanel.gameObject.activeSelf);
		Engine.LoadScene("1_Lobby");
		Engine.Frame();
		Assert.False(Find<MainLobbyController>().crossPromotionBannerPanel.gameObject.activeSelf);
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void UnreadablePromotionAnswersLeaveNoBannerNorListAndTheLobbyLoads() {
		// An HTML error page as the notice answer, with a count of one in the more-games answer,
		// must leave both the banner URL and the package list empty without errors.
		Serving("notilist.json", "<html>502 Bad Gateway</html>", () => Serving("moregame.json", "{\"notilistcnt\":1}", () => StartToLobby()));
		Assert.Equal("", GameManager.Instance.crossPromotionBannerImage_url);
		Assert.Empty(MoreGameManager.Instance.moreGamePackages);
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void TabsShowTheirContainerAndMarkOnlyTheSelectedButton() {
		var lobby = StartToLobby();
		GameObject[] views = { lobby.lobbyViewContainer.gameObject, lobby.timeRaceViewContainer.gameObject, lobby.multiViewContainer.gameObject, lobby.equipmentViewContainer.gameObject };
		// Stage is visited twice so that returning to the first tab is checked; each tab's enum
		// value is its index in views and in mainLobbyButtons.
		foreach (SelectedLobbyType tab in new[] { SelectedLobbyType.Stage, SelectedLobbyType.Equipment, SelectedLobbyType.TimeRace, SelectedLobbyType.Multi, SelectedLobbyType.Stage }) {
			lobby.SelectedMainLobbyButton(GameObject.Find(tab.ToString()));
			var on = Enumerable.Range(0, 4).Select(i => i == (int)tab);
			Assert.Equal(on, views.Select(v => v.activeSelf));
			Assert.Equal(on, lobby.mainLobbyButtons.Select(b => b.transform.FindChild("ICONGroup").gameObject.activeSelf));
		}
		// Equipment opens on the rifle tab, and the stage tab selects the database's single-mode
		// data.
		Assert.Equal(MainMenuTab.Rifle, lobby.equipmentViewContainer.selectedMainTab);
		Assert.Same(GameDataBase.GetInstance().singleModeDatase, Common.singleModeData);
	}

	[Fact]
	public void ChargeShopListsItsTypeAndClosingRefreshesTheHeader() {
		var lobby = StartToLobby();
		// The button object's name picks the shop type: the cash list shows store prices, the gold
		// list shows cash prices, and switching replaces the old list.
		lobby.OnChargeButton(new GameObject("Cash"));
		Assert.Contains("ChargeShopContainer/Cash_100: 100 : $0.99", Screen);
		lobby.OnChargeButton(new GameObject("Gold"));
		Assert.Contains("ChargeShopContainer/Gold_1000: 1,000 : 10", Screen);
		Assert.DoesNotContain("Cash_", Screen);
		var user = Common.mainUserInfo;
		// Level 2 with 150 experience shows 50/150 and a bar of 50/150 = 0.33, and gold and cash
		// get thousands separators.
		user.level = 2; user.expValue = 150; user.gold = 12345; user.cash = 1500;
		lobby.chargeShopContainer.OnClose();
		string screen = Screen;
		foreach (string s in new[] { "UserLevelLabel: 2\n", "UserExpLabel: 50/150\n", "UserExpProgressBar (bar): 0.33\n", "GoldLabel: 12,345\n", "CashLabel: 1,500\n" })
			Assert.Contains(s, screen);
		// At level 10 the header shows MAX and a full bar; closing with the back key refreshes the
		// header too.
		user.level = 10;
		lobby.OnChargeButton(new GameObject("Gold"));
		Press(KeyCode.Escape);
		Assert.Contains("UserExpLabel: MAX\n", Screen);
		Assert.Contains("UserExpProgressBar (bar): 1\n", Screen);
	}

	[Fact]
	public void ChargeShopBuysGoldWithCashAndCashOnlyWhenTheStorePays() {
		var lobby = StartToLobby();
		ChargeShopContainer shop = lobby.chargeShopContainer;
		lobby.OnChargeButton(new GameObject("Gold"));
		// Gold_1000 costs 10 cash, so from zero cash the label reads -10.
		shop.OnBuyItem(GameObject.Find("Gold_1000"));
		Assert.Contains("GoldLabel: 1,000\n", Screen);
		Assert.Contains("CashLabel: -10\n", Screen);
		lobby.OnChargeButton(new GameObject("Cash"));
		// While the store does not pay, a cash pack shows the failure popup and cash is unchanged.
		shop.OnBuyItem(GameObject.Find("Cash_100"));
		Assert.Contains("Title: Purchase failed\n", Screen);
		Assert.Contains("CashLabel: -10\n", Screen);
		Find<PopupDialogController>().OnOK();
		UM_InAppPurchaseManager.isPaid = true;
		// A paid Cash_550 adds 550 to -10 for 540, with no popup and the loading panel closed, and
		// both values are saved.
		shop.OnBuyItem(GameObject.Find("Cash_550"));
		Assert.False(shop.loadingTopPanel.activeSelf);
		Assert.Null(Find<PopupDialogController>());
		Assert.Contains("CashLabel: 540\n", Screen);
		new UserInfo().LoadData();
		Assert.Equal((1000, 540), ((int)Common.mainUserInfo.gold, (int)Common.mainUserInfo.cash));
	}

	[Fact]
	public void SettingsTogglesAndTheChosenLanguageApplyAtOnceAndStayForTheNextStart() {
		var lobby = StartToLobby();
		lobby.OnClickSetting();
		// Each toggle is switched once, from on to off, and Korean is chosen; the language list
		// closes on the choice.
		foreach (string key in SettingContainer.settingKeys) lobby.settingContainer.OnToggleSetting(GameObject.Find(key));
		lobby.settingContainer.OnClickLanguageTypeSelect();
		lobby.settingContainer.OnSelectLanguageType(GameObject.Find("Korean"));
		Assert.False(lobby.settingContainer.languageTypeSelect.activeSelf);
		// The first back press closes settings and the second asks to quit, already in Korean.
		Press(KeyCode.Escape);
		Press(KeyCode.Escape);
		Assert.Contains("Title: 종료\n", Screen);
		// At the next start all toggles are off, the text is Korean, music is off, a sound effect
		// does not play and vibration is off.
		lobby = StartToLobby();
		lobby.OnClickSetting();
		foreach (string key in SettingContainer.settingKeys) Assert.Contains("SettingContainer/" + key + " (sprite): toggle_off\n", Screen);
		Assert.Contains("FreeCoinDescLabel: 영상 보고 100 골드", Screen);
		Assert.False(SoundManager.Instance.IsPlayBGM());
		SoundManager.Instance.PlaySFX("std_shotready");
		Assert.DoesNotContain(SoundManager.Instance.GetComponents<AudioSource>(), s => s.isPlaying);
		Assert.False(Prefs.GetBoolean(PrefsKeys.Vibrate));
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void BackKeyClosesTheTopMostPanelInOrderThenAsksToQuit() {
		var lobby = StartToLobby();
		// Every closable panel is opened, with a cloud-save confirmation popup on top and the
		// loading panel up.
		lobby.OnClickMoreGame();
		Engine.Run(0.1f);
		lobby.OnClickSetting();
		lobby.settingContainer.languageTypeSelect.SetActive(true);
		lobby.OnChargeButton(new GameObject("Gold"));
		lobby.lobbyViewContainer.stageInfoPopup.SetActive(true);
		lobby.packageShopContainer.gameObject.SetActive(true);
		lobby.crossPromotionBannerPanel.gameObject.SetActive(true);
		lobby.OnGameCloudSave();
		lobby.loadingTopPanel.SetActive(true);
		// While the loading panel is up, the back key leaves the popup open.
		Press(KeyCode.Escape);
		Assert.NotNull(Find<PopupDialogController>());
		lobby.loadingTopPanel.SetActive(false);
		Press(KeyCode.Escape);
		Assert.Null(Find<PopupDialogController>());
		Assert.NotNull(Find<MoreGameContainer>());
		Press(KeyCode.Escape);
		Assert.Null(Find<MoreGameContainer>());
		// The remaining panels are listed in the order the back key closes them: each press closes
		// exactly the next one and leaves the later ones open.
		GameObject[] panels = { lobby.crossPromotionBannerPanel.gameObject, lobby.packageShopContainer.gameObject, lobby.settingContainer.languageTypeSelect, lobby.settingContainer.gameObject, lobby.chargeShopContainer.gameObject, lobby.lobbyViewContainer.stageInfoPopup };
		for (int i = 0; i < panels.Length; i++) {
			Press(KeyCode.Escape);
			Assert.Equal(panels.Select((p, j) => j > i), panels.Select(p => p.activeSelf));
		}
		// With nothing left open, the back key asks to quit, and Cancel closes the dialog and
		// stays in the lobby.
		Press(KeyCode.Escape);
		var quit = Find<PopupDialogController>();
		Assert.Contains("Title: Quit\n", Screen);
		Assert.Contains("Message: Do you want to quit the game?\n", Screen);
		Assert.True(quit.transform.FindChild("Cancel").gameObject.activeSelf);
		quit.OnCancel();
		Assert.Null(Find<PopupDialogController>());
		Assert.Equal("1_Lobby", Engine.SceneName);
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void PlayEntriesLoadTheirMapSceneWithTheirStageData() {
		var lobby = StartToLobby();
		lobby.OnEnterStage(GameDataBase.GetInstance().stageDatase[0]);
		lobby = Played("InDoorStadiumMap", "Stage_1");
		lobby.SelectedMainLobbyButton(GameObject.Find("TimeRace"));
		// The time race entry starts the single mode with rush mode, 60 seconds and 20 bullets.
		lobby.OnStartSingleMode();
		Engine.Run(0.1f);
		Assert.Equal((true, 60, 20), (Common.nowStageData.isRushMode, Common.nowStageData.limitTime, Common.nowStageData.limitBullet));
		lobby = Played("OutDoorStadiumMap", "Stage_TimeRace_");
		Assert.Equal(SelectedLobbyType.TimeRace, lobby.selectedLobbyType);
		// Multi_2 gets 9999 bullets; each entry returns to the lobby tab it was started from, and
		// the mini game belongs to the multi tab.
		lobby.OnStartMultiGame(GamePlayMode.Multi_2);
		Engine.Run(0.1f);
		Assert.Equal(9999, Common.nowStageData.limitBullet);
		lobby = Played("OutDoorStadiumMap", "Stage_Multi_2");
		Assert.Equal(SelectedLobbyType.Multi, lobby.selectedLobbyType);
		lobby.OnStartMiniGame();
		lobby = Played("InDoorStadiumMap", "Stage_Mini");
		Assert.Equal(SelectedLobbyType.Multi, lobby.selectedLobbyType);
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void AutoRepairFixesTheBrokenRifleWithGoldBeforeTheGame() {
		var lobby = StartToLobby();
		var user = Common.mainUserInfo;
		// Rifle 1 is broken, with 800 gold and auto repair on: starting a game repairs it to 50
		// for 500 gold and saves that before the map loads.
		user.currentRiffleIndex = 1; user.riffleDurability[1] = 0; user.gold = 800; user.isAutoRepair = true;
		lobby.OnStartMultiGame(GamePlayMode.Multi_1);
		new UserInfo().LoadData();
		Assert.Equal((50, 300), ((int)Common.mainUserInfo.riffleDurability[1], (int)Common.mainUserInfo.gold));
		Played("InDoorStadiumMap", "Stage_Multi_1");
	}

	[Fact]
	public void MoreGamesListShownAtALaterStartAndOnTheButtonElseTheStoreOpens() {
		Prefs.SetBoolean(PrefsKeys.isFirstPlay, false);
		var lobby = StartToLobby();
		// A later start opens the more-games list with the served package and keeps the banner
		// hidden.
		Assert.Contains("CenterAnchor/MoreGameContainer(Clone)/com.example.othergame: com.example.othergame\n", Screen);
		Assert.False(lobby.crossPromotionBannerPanel.gameObject.activeSelf);
		Find<MoreGameContainer>().OnClose();
		Assert.Null(Find<MoreGameContainer>());
		lobby.OnClickMoreGame();
		Engine.Run(0.1f);
		Find<MoreGameContainer>().OnClose();
		// A missing list file makes the button open the store search instead, leaving no list and
		// no loading panel.
		GameDataBase.GetInstance().moreGameURL = "file:PromotionServer/missing.json";
		Assert.Contains("OpenURL: market://search?q=pub:Velrovo", Log(() => { lobby.OnClickMoreGame(); Engine.Run(0.1f); }));
		Assert.Null(Find<MoreGameContainer>());
		Assert.False(lobby.loadingTopPanel.activeSelf);
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void LeaderboardSignsInSavesToTheCloudThenOpensAndOfflineShowsTheNetworkPopup() {
		var lobby = StartToLobby();
		lobby.OnShowLeaderboard();
		Assert.Contains("Message: Sign in to the game service?\n", Screen);
		// Confirming sign-in does not set the login flag at once; the next frame saves the user
		// info to the cloud and shows its popup.
		Find<PopupDialogController>().OnOK();
		Assert.False(Prefs.GetBoolean(PrefsKeys.SocialLogin));
		Assert.Contains("Game service: saved game Userinfo", Log(Engine.Frame));
		Assert.Contains("Message: Saved to the cloud.\n", Screen);
		// Dismissing that popup opens the leaderboards, and only then is the login recorded.
		Assert.Contains("leaderboards UI opened", Log(Find<PopupDialogController>().OnOK));
		Assert.True(Prefs.GetBoolean(PrefsKeys.SocialLogin));
		Assert.Contains("achievements UI opened", Log(lobby.OnShowAchievement));
		// The cloud save button asks first, and its OK saves and closes the loading panel.
		lobby.OnGameCloudSave();
		Assert.Contains("Game service: saved game Userinfo", Log(Find<PopupDialogController>().OnOK));
		Assert.False(lobby.loadingTopPanel.activeSelf);
		// Offline, the leaderboard shows the network popup instead of signing in.
		Application.internetReachability = NetworkReachability.NotReachable;
		lobby.OnShowLeaderboard();
		Assert.Contains("Message: Unable to connect to the network.\n", Screen);
		Assert.Empty(Engine.Errors);
	}
}
