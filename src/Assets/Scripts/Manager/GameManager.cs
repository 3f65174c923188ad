/*
 * Keeps cross-scene game state in a lazily created plain singleton: the play mode, the
 * interstitial ad count, a more-game flag and the cross-promotion banner data.
 */
using UnityEngine;

// 씬이 바뀌어도 유지되는 게임 상태
public class GameManager {
	static GameManager instance;
	public static GameManager Instance {
		get {
			if(instance == null) {
				instance = new GameManager();
			}
			return instance;
		}
	}

	public GamePlayMode gamePlayMode = GamePlayMode.Size;
	/// <summary>
	/// InGameManager adds one per finished round.
	/// </summary>
	public int showedInterstitialAdCount = 0;
	public bool isFirstShowMoreGame = false;

	public Texture crossPromotionBannerImage;
	public string crossPromotionBannerImage_url = string.Empty;
	public string crossPromotionBannerLink_url = string.Empty;
	public bool crossPromotionBannerShowed = false;
}
