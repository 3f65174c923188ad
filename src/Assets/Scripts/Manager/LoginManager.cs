/*
 * Asks whether to sign in, then reports a successful game-service sign-in. LoginCheck stores the
 * target and method name and passes PopupDialogController.Create this object and the name
 * OnLoginConfirm. That coroutine polls each frame while the state is CONNECTING, and only on
 * CONNECTED sets the SocialLogin pref and sends the callback, so a failed sign-in sends nothing.
 */
using UnityEngine;
using System.Collections;

public class LoginManager : MonoBehaviour {
	private static LoginManager _instance;
	public static LoginManager Instance {
		get {
			if(null == _instance) {
				_instance = GameObject.FindObjectOfType<LoginManager>();
				// Only an instance created here is kept across scene loads; one found in the scene
				// is not.
				if(!_instance) {
					GameObject go = new GameObject("LoginManager");
					_instance = go.AddComponent<LoginManager>();
					DontDestroyOnLoad(go);
				}
			}
			return _instance;
		}
	}

	GameObject target;
	string callback;

	// 팝업 콜백을 받을 오브젝트 생성
	public void Initialize() {
	}

	// 로그인 여부를 묻고 로그인 후 target 에 callback 전달
	public void LoginCheck(GameObject loadingPanel, GameObject target, string callback) {
		this.target = target;
		this.callback = callback;
		PopupDialogController.Create(LocalStringDatabase.GetString("UI_DialogTitleMessage"), LocalStringDatabase.GetString("UI_LoginCheckMsg"), PopupType.MB_OKCancle, gameObject, "OnLoginConfirm");
	}

	IEnumerator OnLoginConfirm() {
		UM_GameServiceManager.Instance.Connect();
		while(UM_GameServiceManager.Instance.ConnectionSate == UM_ConnectionState.CONNECTING) {
			yield return null;
		}
		if(UM_GameServiceManager.Instance.ConnectionSate == UM_ConnectionState.CONNECTED) {
			Prefs.SetBoolean(PrefsKeys.SocialLogin, true);
			target.SendMessage(callback);
		}
	}
}
