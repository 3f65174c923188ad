/*
 * Holds the player's persistent profile (level, experience, currencies, owned and equipped gear,
 * medals, consumable counts and timestamps) in anti-cheat obscured fields and stores it as one
 * serialized string under the "Userinfo" key. LoadData either builds a fresh profile or
 * deserializes into Common.mainUserInfo, which most other methods then read or write; many of them
 * then call SaveData to serialize that shared instance, so it must be set before they run. Item
 * stats and prices come from the GameDataBase tables, indexed by the same slot numbers as the
 * arrays here. Every currency change or purchase also sends a Google Analytics event with a
 * positive amount and a Get or Used label.
 */
using UnityEngine;
using System;
using CodeStage.AntiCheat.ObscuredTypes;
using Assets.Scripts.Util;
using SA.Analytics.Google;

[System.Serializable]
public class UserInfo
{
	public ObscuredInt level = 1;
	public ObscuredInt expValue = 0;

	/// <summary>
	/// Per-slot ownership and wear, all sized by Common.maxItemCount: a rifle slot of -1 means not
	/// owned (see Init), and scope and arm slots are plain owned flags.
	/// </summary>
	public ObscuredInt[] riffleDurability = new ObscuredInt[Common.maxItemCount];
	public ObscuredBool[] scope = new ObscuredBool[Common.maxItemCount];
	public ObscuredInt[] bulletCount = new ObscuredInt[Common.maxItemCount];
	public ObscuredBool[] arm = new ObscuredBool[Common.maxItemCount];
	public ObscuredInt currentRiffleIndex = 0;
	public ObscuredInt currentScopeIndex = 0;
	public ObscuredInt currentBulletIndex = 0;
	public ObscuredInt currentArmIndex = 0;

	/// <summary>
	/// Sized from the stage table when the object is constructed, so GameDataBase must already be
	/// loaded by then; LoadData grows it if the table later has more stages.
	/// </summary>
	public MedalType[] currentMedalTypes = new MedalType[GameDataBase.GetInstance ().stageDatase.Count];
	public ObscuredBool isAutoRepair = false;


	public ObscuredInt currentStageIndex = 0;

	public ObscuredInt gold = 0;
	public ObscuredInt cash = 0;

	public ObscuredInt noWindItemCount = 0;
	public ObscuredInt zoomItemCount = 0;

	public ObscuredString countryCode = "UN";

	public ObscuredInt firstStagePoint = 0;
	public ObscuredBool firstMissShot = false;

	public ObscuredInt battleStackPoint = 0;
	/// <summary>
	/// Both times are stored as DateTime.ToBinary values and read back through the getters below.
	/// </summary>
	public ObscuredLong showRewardVideoTime = 0;

	public ObscuredLong saveDate = 0;
	public ObscuredString userUUID = string.Empty;

	#region Package

	public ObscuredBool[] package = new ObscuredBool[Common.maxItemCount];

	#endregion

	#region SingleMode
	public ObscuredInt[] singleModeBestScore = new ObscuredInt[Common.maxSingleModeCount];

	#endregion

	/// <summary>
	/// Builds a first-run profile: item counts from the table's starting values, every medal slot
	/// set to MedalType.Size, and only slot 0 of each gear array owned, with 100 rifle durability
	/// and 100 bullets.
	/// </summary>
	void Init()
	{
		noWindItemCount = GameDataBase.GetInstance ().noWindItemInit;
		zoomItemCount = GameDataBase.GetInstance ().zoomItemInit;
		for (int i = 0; i < currentMedalTypes.Length; i++) {
			currentMedalTypes [i] = MedalType.Size;
		}
		for (int i = 0; i < Common.maxItemCount; i++) {
			if (i == 0) {
				riffleDurability [i] = 100;
				scope [i] = true;
				bulletCount [i] = 100;
				arm [i] = true;
			} else {
				riffleDurability [i] = -1;
				scope [i] = false;
				bulletCount [i] = 0;
				arm [i] = false;
			}
		}
			
		userUUID = PlatformToolsManager.Instance.GetDeviceUUID();

		SaveData();
	}

	public void LoadData()
	{
		// An empty stored string means no profile has been saved yet.
		string data = SecurityPlayerPrefs.GetString("Userinfo", string.Empty);
		if (data == string.Empty)
		{
			Init();
		}
		else
		{
			Common.mainUserInfo = Serializer.Deserialize<UserInfo>(data);

			//세이브된 데이터와 스테이지 데이터 테이블이 개수가 다를 경우 재할당.
			if (GameDataBase.GetInstance ().stageDatase.Count > Common.mainUserInfo.currentMedalTypes.Length) {
				MedalType[] temp = new MedalType[GameDataBase.GetInstance ().stageDatase.Count];

				for (int i = 0; i < temp.Length; i++) {
					if (Common.mainUserInfo.currentMedalTypes.Length > i) {
						temp [i] = Common.mainUserInfo.currentMedalTypes [i];
					} else {
						temp [i] = MedalType.Size;
					}
				}

				Common.mainUserInfo.currentMedalTypes = null;
				Common.mainUserInfo.currentMedalTypes = new MedalType[GameDataBase.GetInstance ().stageDatase.Count];
				Common.mainUserInfo.currentMedalTypes = temp;

				SaveData ();
			}

			// A filled-in UUID is only written out on a later SaveData call.
			if(Common.mainUserInfo.userUUID == string.Empty)
			{
				Common.mainUserInfo.userUUID = PlatformToolsManager.Instance.GetDeviceUUID();
			}
		}
		Debug.Log("Load complete. (userinfo)");
	}

	public void SaveData()
	{
		string saveString = Serializer.ObjectToStringSerialize(Common.mainUserInfo);
		SecurityPlayerPrefs.SetString("Userinfo", saveString);
		Debug.Log("Save complete. (userinfo)");
	}

	/// <summary>
	/// A rifle worn down to 0 adds no power, so rifle 5 plus bullet 3 gives 8, or just 3 once
	/// durability hits 0. Unowned slots hold -1, not 0, so they still count the rifle.
	/// </summary>
	public float GetAddBulletSpeed()
	{
		if (riffleDurability [currentRiffleIndex] == 0) {
			return GameDataBase.GetInstance ().GetBulletData (currentBulletIndex).power;
		} else {
			return GameDataBase.GetInstance ().GetRifleData (currentRiffleIndex).power + 
				GameDataBase.GetInstance ().GetBulletData (currentBulletIndex).power;

		}
	}
	public float GetAddReloadSpeed()
	{	if (riffleDurability [currentRiffleIndex] == 0) {
			return 0;
		} else {
			return GameDataBase.GetInstance ().GetRifleData (currentRiffleIndex).reloadSpeed;

		}
	}
	public float GetZoomValue()
	{
		return GameDataBase.GetInstance ().GetScopeData (currentScopeIndex).zoom;
	}

	public float GetDecreaseWindPower()
	{
		return GameDataBase.GetInstance ().GetBulletData (currentBulletIndex).decreaseWind;
	}

	public float GetDurability(int Index)
	{
		return 0;
	}

	public RifleData GetEquipRifleData()
	{
		return GameDataBase.GetInstance ().GetRifleData (currentRiffleIndex);
	}

	public ScopeData GetEquipScopeData()
	{
		return GameDataBase.GetInstance ().GetScopeData (currentScopeIndex);
	}

	public BulletData GetEquipBulletDate()
	{
		return GameDataBase.GetInstance ().GetBulletData (currentBulletIndex);
	}

	/// <summary>
	/// Takes a signed change: -50 lowers gold by 50 and logs a Used event of 50. The balance is not
	/// checked here, so callers must decide whether the player can afford a cost.
	/// </summary>
	public void SetUserGold(int addGold, string actionLabel)
	{
		gold = gold + addGold;


		GoodsRetentionType goodsRetentionType = GoodsRetentionType.Get;

		if (addGold < 0) {
			goodsRetentionType = GoodsRetentionType.Used;
			addGold *= -1;
		}

		SA.Analytics.Google.Manager.Client.SendEventHit (RewardType.Gold.ToString(), goodsRetentionType.ToString (), actionLabel, addGold, false);

		SaveData();
	}

	public void SetUserCash(int addCash, string actionLabel)
	{
		cash = cash + addCash;

		GoodsRetentionType goodsRetentionType = GoodsRetentionType.Get;

		if (addCash < 0) {
			goodsRetentionType = GoodsRetentionType.Used;
			addCash *= -1;
		}
		SA.Analytics.Google.Manager.Client.SendEventHit (RewardType.Dia.ToString(), goodsRetentionType.ToString (), actionLabel, addCash, false);


		SaveData();
	}

	/// <summary>
	/// Grants the item, then charges its gold price if above zero, otherwise its dia price.
	/// Analytics and the save only happen when a price was charged, so a free item changes state
	/// without saving here.
	/// </summary>
	public void BuyItem(MainMenuTab mainMenuTab, int itemIndex)
	{
		RewardType rewardType = RewardType.Size;
		int price = 0;


		if (mainMenuTab == MainMenuTab.Rifle)
		{
			RifleData riffleData = GameDataBase.GetInstance ().GetRifleData (itemIndex);

			//내구도
			riffleDurability [itemIndex] = riffleData.durability;

			if (riffleData.gold > 0) {
				gold = gold - riffleData.gold;
				price = riffleData.gold;
				rewardType = RewardType.Gold;
			} else if (riffleData.dia > 0) {
				cash = cash - riffleData.dia;
				price = riffleData.dia;
				rewardType = RewardType.Dia;
			}
		}
		else if (mainMenuTab == MainMenuTab.Bullet)
		{
			BulletData bulletData = GameDataBase.GetInstance ().GetBulletData (itemIndex);

			//갯수
			bulletCount [itemIndex] = bulletData.count;

			if (bulletData.gold > 0) {
				gold = gold - bulletData.gold;
				price = bulletData.gold;
				rewardType = RewardType.Gold;
			} else if (bulletData.dia > 0) {
				cash = cash - bulletData.dia;
				price = bulletData.dia;
				rewardType = RewardType.Dia;
			}
		}
		else if (mainMenuTab == MainMenuTab.Sights)
		{
			ScopeData scopeData = GameDataBase.GetInstance ().GetScopeData (itemIndex);

			//보유 여부
			scope [itemIndex] = true;

			if (scopeData.gold > 0) {
				gold = gold - scopeData.gold;
				price = scopeData.gold;
				rewardType = RewardType.Gold;
			} else if (scopeData.dia > 0) {
				cash = cash - scopeData.dia;
				price = scopeData.dia;
				rewardType = RewardType.Dia;
			}
		}
		else if (mainMenuTab == MainMenuTab.Gear)
		{
			ArmData armData = GameDataBase.GetInstance ().GetArmData (itemIndex);

			//보유 여부
			arm [itemIndex] = true;

			if (armData.gold > 0) {
				gold = gold - armData.gold;
				price = armData.gold;
				rewardType = RewardType.Gold;
			} else if (armData.dia > 0) {
				cash = cash - armData.dia;
				price = armData.dia;
				rewardType = RewardType.Dia;
			}
		}
		else if (mainMenuTab == MainMenuTab.HelpItem)
		{
			HelpItemData helpItemData = GameDataBase.GetInstance ().GetHelpItemData (itemIndex);

			// The item's prefName must parse as a HelpItemType; these counts are added to, unlike
			// bullets.
			switch (EnumUtil<HelpItemType>.Parse(helpItemData.prefName)) {
			case HelpItemType.DiableWind:
				{
					noWindItemCount = noWindItemCount + helpItemData.count;
					break;
				}
			case HelpItemType.Zoom:
				{
					zoomItemCount = zoomItemCount + helpItemData.count;
				break;
				}
			}
			if (helpItemData.gold > 0) {
				gold = gold - helpItemData.gold;
				price = helpItemData.gold;
				rewardType = RewardType.Gold;
			} else if (helpItemData.dia > 0) {
				cash = cash - helpItemData.dia;
				price = helpItemData.dia;
				rewardType = RewardType.Dia;
			}
		}

		if (rewardType != RewardType.Size)
		{
			SA.Analytics.Google.Manager.Client.SendEventHit (rewardType.ToString(), GoodsRetentionType.Used.ToString (), mainMenuTab.ToString (), price, false);
			SaveData ();
		}
	}

	/// <summary>
	/// Experience is cumulative and compared with the next level's table threshold, and at most one
	/// level is gained per call: at level 3 with 90 exp, adding 20 against a threshold of 100 gives
	/// level 4 with 110 exp. At max level nothing changes.
	/// </summary>
	public bool SetUserExpIsLevelUp(int addExp)
	{
		if (GameDataBase.GetInstance ().IsMaxLevel (level)) {
			return false; // 변화없다.
		}

		int tempExp = expValue + addExp;

		if (tempExp >= GameDataBase.GetInstance ().levelDatase [level + 1].exp) {
			// 레벨업 한다.
			level = level + 1;
			expValue = tempExp;
			SA.Analytics.Google.Manager.Client.SendEventHit (RewardType.Exp.ToString(), GoodsRetentionType.Get.ToString (), "AddExp", tempExp, false);
			return true;
		} else {
			// 레벨업 하지 않는다.
			expValue = tempExp;
			SA.Analytics.Google.Manager.Client.SendEventHit (RewardType.Exp.ToString(), GoodsRetentionType.Get.ToString (), "AddExp_LevelUp", tempExp, false);
			return false;
		}
	}

	/// <summary>
	/// Writes the index into Common.mainUserInfo; any other tab only triggers the save.
	/// </summary>
	public void SetEquipItem(MainMenuTab mainMenuTab, int itemIndex)
	{
		if (mainMenuTab == MainMenuTab.Rifle)
		{
			Common.mainUserInfo.currentRiffleIndex = itemIndex;
		}
		else if (mainMenuTab == MainMenuTab.Bullet)
		{
			Common.mainUserInfo.currentBulletIndex = itemIndex;
		}
		else if (mainMenuTab == MainMenuTab.Sights)
		{
			Common.mainUserInfo.currentScopeIndex = itemIndex;
		}
		else if (mainMenuTab == MainMenuTab.Gear)
		{
			Common.mainUserInfo.currentArmIndex = itemIndex;
		}
		SaveData();
	}

	/// <summary>
	/// Wears the equipped gear by one use: rifle durability drops by the table's useDurability and
	/// is clamped at 0 (1 minus 3 gives 0), and one bullet is spent. Slot 0 and rifles at -1 or 0
	/// are skipped by the greater-than-zero checks, so the starting gear never wears.
	/// </summary>
	public void UpdateEquipItem()
	{
		bool isSave = false;
		if (currentRiffleIndex > 0 && riffleDurability[currentRiffleIndex] > 0)
		{
			RifleData riffleData = GameDataBase.GetInstance().GetRifleData(currentRiffleIndex);
			riffleDurability[currentRiffleIndex] -= riffleData.useDurability;
			if (riffleDurability[currentRiffleIndex] < 0)
				riffleDurability[currentRiffleIndex] = 0;
			isSave = true;
		}
		
		if (currentBulletIndex > 0 && bulletCount[currentBulletIndex] > 0)
		{
			bulletCount[currentBulletIndex] -=  1;
			
			isSave = true;
		}
		if (isSave)
		{
			SaveData();
		}
	}

	/// <summary>
	/// Restores full durability and deducts the given price in the chosen currency without a
	/// balance check.
	/// </summary>
	public void rifleRepair(RifleData rifleData, BuyType buyType, int price)
	{
		//내구도
		riffleDurability [rifleData.index] = rifleData.durability;

		if (buyType == BuyType.Gold) {
			gold = gold - price;
		} else if (buyType == BuyType.Dia) {
			cash = cash - price;
		}

		SaveData();
	}

	public bool autoRifleRepair()
	{
		//자동 수리가 비활성화면 넘어간다.
		if (!isAutoRepair)
			return false;

		//내구도가 0보다 클 경우
		if (riffleDurability [currentRiffleIndex] > 0)
			return false;

		//무한 내구도
		if (GameDataBase.GetInstance ().GetRifleData (currentRiffleIndex).durability == -1)
			return false;



		// The local gold shadows the field, so the player's balance is reached through this.gold
		// below.
		bool isRepair = false;
		RifleData rifleData = GameDataBase.GetInstance ().GetRifleData (currentRiffleIndex);
		int dia = rifleData.GetRepairPriceDia (riffleDurability[currentRiffleIndex]);
		int gold = rifleData.GetRepairPriceGold (riffleDurability[currentRiffleIndex]);

		// The dia price is tried first and gold only if dia cannot be paid; if neither is
		// affordable the rifle stays broken and false is returned.
		if (dia > 0 && cash >= dia) {
			isRepair = true;
			cash = cash - dia;
		} else if (gold > 0 && this.gold >= gold) {
			isRepair = true;
			this.gold = this.gold - gold;
		}

		if (isRepair)
		{
			riffleDurability [currentRiffleIndex] = rifleData.durability;
			SaveData ();
		}

		return isRepair;
	}

	/// <summary>
	/// Falls back to the default bullet slot 0 once the equipped type has run out; returns true
	/// when it switched, so the caller can react.
	/// </summary>
	public bool ChangeDefaltBullet()
	{
		if (bulletCount[currentBulletIndex] <= 0) {
			currentBulletIndex = 0;
			SaveData ();
			return true;
		}

		return false;
	}

	private void OnChangeCountryCodeDebug()
	{

		// Maps the device language to a country code and saves it.
		switch (Common.GetSystemLanguage ()) {
		case LanguageType.Korean:
			countryCode = "KR";
			Common.mainUserInfo.countryCode = countryCode;
			break;
		case LanguageType.Japanese:
			countryCode = "JP";
			Common.mainUserInfo.countryCode = countryCode;
			break;
		case LanguageType.Chinese_Traditional:
			countryCode = "TW";
			Common.mainUserInfo.countryCode = countryCode;
			break;
		case LanguageType.Spanish:
			countryCode = "ES";
			Common.mainUserInfo.countryCode = countryCode;
			break;
		case LanguageType.Portuguese:
			countryCode = "PT";
			Common.mainUserInfo.countryCode = countryCode;
			break;
		case LanguageType.Indonesian:
			countryCode = "ID";
			Common.mainUserInfo.countryCode = countryCode;
			break;
		case LanguageType.English:
			countryCode = "US";
			Common.mainUserInfo.countryCode = countryCode;
			break;
		default: //null나 다른 언어일경우 한국으로 세팅한다.
			countryCode = "KR";
			Common.mainUserInfo.countryCode = countryCode;
			break;
		}
		SaveData ();
	}

	/// <summary>
	/// Neither setter saves; the new time is only persisted by the next SaveData call.
	/// </summary>
	public void SetShowRewardVideoTime(DateTime setDateTime)
	{
		Common.mainUserInfo.showRewardVideoTime = setDateTime.ToBinary();
	}

	public DateTime GetShowRewardVideoTime()
	{
		// Zero or below is treated as never set and read back as DateTime.MinValue.
		if (Common.mainUserInfo.showRewardVideoTime <= 0) {
			return DateTime.MinValue;
		} else {
			return DateTime.FromBinary (Common.mainUserInfo.showRewardVideoTime);
		}
	}

	public void SetSaveDateTime(DateTime setDateTime)
	{
		Common.mainUserInfo.saveDate = setDateTime.ToBinary();
	}

	public DateTime GetSaveDateTime()
	{
		if (Common.mainUserInfo.saveDate <= 0) {
			return DateTime.MinValue;
		} else {
			return DateTime.FromBinary (Common.mainUserInfo.saveDate);
		}
	}
		
	/// <summary>
	/// Adds up the best score of every single-mode slot, including slots still at 0.
	/// </summary>
	public int GetTotalSingleModeScore()
	{
		int total = 0;

		foreach (ObscuredInt point in singleModeBestScore) {
			total += point;
		}

		return total;
	}
}
