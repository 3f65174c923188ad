using UnityEngine;

public class SettingContainer : MonoBehaviour {
	public GameObject languageTypeSelect;

	public void Initialize(GameObject loadingPanel) {
		gameObject.SetActive(true);
	}

	public void OnCloseLanguageTypeSelect() {
		languageTypeSelect.SetActive(false);
	}

	public void OnClickCloseSetting() {
		gameObject.SetActive(false);
	}
}
