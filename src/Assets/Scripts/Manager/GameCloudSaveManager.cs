/*
 * Saves the serialized current user to the game service under one slot and reports a localized
 * result to a caller.
 */
using UnityEngine;

public class GameCloudSaveManager {
	static GameCloudSaveManager instance;
	public static GameCloudSaveManager Instance {
		get {
			if(instance == null) {
				instance = new GameCloudSaveManager();
			}
			return instance;
		}
	}

	public void SaveToCloud(GameObject target, string callback, bool sendResult = true) {
		UM_GameServiceManager.Instance.SaveGame("Userinfo", Serializer.ObjectToStringSerialize(Common.mainUserInfo), (success, message) => {
			string resultText = LocalStringDatabase.GetString(success ? "UI_CloudSaveSuccess" : "UI_CloudSaveFail");
			// With sendResult the text goes to the callback; otherwise a popup shows it and the
			// callback gets no argument.
			if(sendResult) {
				target.SendMessage(callback, resultText);
			} else {
				PopupDialogController.Create(LocalStringDatabase.GetString("UI_CloudGameSaveTitle"), resultText, PopupType.MB_OK);
				target.SendMessage(callback);
			}
		});
	}
}
