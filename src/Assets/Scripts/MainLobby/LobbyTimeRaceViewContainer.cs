/*
 * Each enable copies the configured single mode stage into Common.singleModeData.
 */
using UnityEngine;

public class LobbyTimeRaceViewContainer : MonoBehaviour {
	void OnEnable() {
		Common.singleModeData = GameDataBase.GetInstance().singleModeDatase;
	}
}
