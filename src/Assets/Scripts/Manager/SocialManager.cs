/// <summary>
/// Lazily created singleton whose Initialize reconnects the game service only when the SocialLogin
/// pref reads true.
/// </summary>
public class SocialManager {
	static SocialManager instance;
	public static SocialManager Instance {
		get {
			if(instance == null) {
				instance = new SocialManager();
			}
			return instance;
		}
	}

	// 전에 로그인 했으면 다시 로그인
	public void Initialize() {
		if(Prefs.GetBoolean(PrefsKeys.SocialLogin)) {
			UM_GameServiceManager.Instance.Connect();
		}
	}
}
