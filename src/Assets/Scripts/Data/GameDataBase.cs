/*
 * Holds the game tables, the ad and store settings, and the price and reward numbers, all read
 * from one JSON resource through JsonUtility. GetInstance lazily creates an empty instance.
 * LoadData then replaces the static instance with the parsed one, so references taken before
 * LoadData keep the empty lists. The getters index the tables directly, and the level helpers turn
 * cumulative experience into per-level progress.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

[Serializable]
public class GameDataBase {
	static GameDataBase instance;

	public static GameDataBase GetInstance() {
		if(instance == null) {
			instance = new GameDataBase();
		}
		return instance;
	}

	public string admob_Android_Banner;
	public string admob_Android_Interstitial;
	public string admob_Android_Video;
	public string admob_IOS_Banner;
	public string admob_IOS_Interstitial;
	public string unityAds_Android;
	public string unityAds_IOS;
	public string unityAds_Android_Placement;
	public string adColony_Android_AppID;
	public string adColony_Android_ZoneID;
	public string adColony_IOS_AppID;
	public string adColony_IOS_ZoneID;
	public string vungle_Android;
	public string vungle_IOS;

	public int noWindItemInit;
	public int zoomItemInit;
	public int rewardVideoPrice;
	// 분
	public int timePerRewardVideo;
	public int interstitialAdGameCount;
	public string crossPromotionURL;
	public string moreGameURL;

	public List<StageData> stageDatase = new List<StageData>();
	public List<LevelData> levelDatase = new List<LevelData>();
	public List<RifleData> rifleDatase = new List<RifleData>();
	public List<BulletData> bulletDatase = new List<BulletData>();
	public List<ScopeData> scopeDatase = new List<ScopeData>();
	public List<ArmData> armDatase = new List<ArmData>();
	public List<HelpItemData> helpItemDatase = new List<HelpItemData>();
	public List<ShopData> shopDatase = new List<ShopData>();
	public List<ShopData> packageDatase = new List<ShopData>();
	public StageData singleModeDatase;
	public StageData singleMiniDatase;

	public void LoadData() {
		instance = JsonUtility.FromJson<GameDataBase>(Resources.Load<TextAsset>("Data/GameData").text);
	}

	public RifleData GetRifleData(int index) {
		// An index out of range throws ArgumentOutOfRangeException, as in the other getters.
		return rifleDatase[index];
	}

	public BulletData GetBulletData(int index) {
		return bulletDatase[index];
	}

	public ScopeData GetScopeData(int index) {
		return scopeDatase[index];
	}

	public ArmData GetArmData(int index) {
		return armDatase[index];
	}

	public HelpItemData GetHelpItemData(int index) {
		return helpItemDatase[index];
	}

	// levelDatase[level].exp 는 해당 레벨의 누적 경험치
	public bool IsMaxLevel(int level) {
		// With three levels, level 2 and above count as max.
		return level >= levelDatase.Count - 1;
	}

	public int DisplayExp(int level, int exp) {
		// Example: with level exps 0, 100 and 250, level 1 with exp 180 shows 80, and
		// DisplayNextExp(1) gives 150. Call DisplayNextExp only below max level, since it reads
		// level + 1.
		return exp - levelDatase[level].exp;
	}

	public int DisplayNextExp(int level) {
		return levelDatase[level + 1].exp - levelDatase[level].exp;
	}
}
