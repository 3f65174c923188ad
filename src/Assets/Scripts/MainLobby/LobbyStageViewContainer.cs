/*
 * Closes the stage info popup, both on reset and from its close button.
 */
using UnityEngine;

public class LobbyStageViewContainer : MonoBehaviour {
	public GameObject stageInfoPopup;

	public void ResetViewContainer() {
		stageInfoPopup.SetActive(false);
	}

	public void OnCloseStagePopup() {
		stageInfoPopup.SetActive(false);
	}
}
