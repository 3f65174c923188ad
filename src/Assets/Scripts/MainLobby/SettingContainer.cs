/*
 * Runs the settings panel. Toggle buttons named after Prefs keys flip stored booleans and show on
 * or off sprites, and sound changes pass on to SoundManager. Language buttons store the choice and
 * reload the localized strings.
 */
using UnityEngine;
using Assets.Scripts.Util;

public class SettingContainer : MonoBehaviour {
	public GameObject languageTypeSelect;

	// 켜고 끄는 설정 버튼: 버튼 이름이 Prefs 키
	public static readonly string[] settingKeys = { PrefsKeys.SettingBGM, PrefsKeys.SettingSFX, PrefsKeys.Vibrate };

	public void Initialize(GameObject loadingPanel) {
		gameObject.SetActive(true);
		foreach(string key in settingKeys) {
			ShowSetting(key);
		}
	}

	void ShowSetting(string key) {
		// Unset keys read as off here, so Prefs.Initialize must have stored the default-on values
		// first.
		transform.FindChild(key).GetComponent<UISprite>().spriteName = Prefs.GetBoolean(key) ? "toggle_on" : "toggle_off";
	}

	public void OnToggleSetting(GameObject settingButton) {
		bool enable = !Prefs.GetBoolean(settingButton.name);
		Prefs.SetBoolean(settingButton.name, enable);
		if(settingButton.name == PrefsKeys.SettingBGM) {
			SoundManager.Instance.SetEnableBGM(enable);
		} else if(settingButton.name == PrefsKeys.SettingSFX) {
			SoundManager.Instance.SetEnableSFX(enable);
		}
		ShowSetting(settingButton.name);
	}

	public void OnClickLanguageTypeSelect() {
		languageTypeSelect.SetActive(true);
	}

	// 언어 버튼: 버튼 이름이 LanguageType
	public void OnSelectLanguageType(GameObject languageButton) {
		LanguageType languageType = EnumUtil<LanguageType>.Parse(languageButton.name);
		Prefs.SetInt(PrefsKeys.LanguageType, (int)languageType);
		// Rebuilding here lets later GetString calls return the new language at once;
		// GetSystemLanguage reads the stored int on later runs.
		LocalStringDatabase.Initialize(languageType);
		OnCloseLanguageTypeSelect();
	}

	public void OnCloseLanguageTypeSelect() {
		languageTypeSelect.SetActive(false);
	}

	public void OnClickCloseSetting() {
		gameObject.SetActive(false);
	}
}
