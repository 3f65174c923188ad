/*
 * Lazily creates a persistent object holding the multiplayer rival gun, so the value survives
 * scene loads; InGameManager.Start sets or clears it each round.
 */
using UnityEngine;

public class NetworkManager : MonoBehaviour {
	static NetworkManager _instance;
	public static NetworkManager Instance {
		get {
			if(null == _instance) {
				_instance = new GameObject("NetworkManager").AddComponent<NetworkManager>();
				DontDestroyOnLoad(_instance.gameObject);
			}
			return _instance;
		}
	}

	// 멀티 플레이 상대 (싱글 플레이는 null)
	public GunBaseController rivalPlayer;
}
