/*
 * Lazily created singleton that gives the app version and Unity's device identifier, and opens a
 * store link in the system handler.
 */
using UnityEngine;

public class PlatformToolsManager {
	static PlatformToolsManager instance;
	public static PlatformToolsManager Instance {
		get {
			if(instance == null) {
				instance = new PlatformToolsManager();
			}
			return instance;
		}
	}

	const string moreGameURL = "market://search?q=pub:Velrovo";

	public string clientVersion = string.Empty;
	public int clientVersionCode = 1;

	public void Initialize() {
		// clientVersion stays empty until this runs.
		clientVersion = Application.version;
	}

	public string GetDeviceUUID() {
		return SystemInfo.deviceUniqueIdentifier;
	}

	public void OpenMoregame() {
		Application.OpenURL(moreGameURL);
	}
}
