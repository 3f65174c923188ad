/*
 * Checks UserInfo's saving, loading, spending, equipment stats, wear and repair rules. The
 * constructor loads the game database, and Load reads the save back from PlayerPrefs, so values
 * asserted after Load are what was stored. Rifle returns the database's RifleData, so changing its
 * fields changes the prices and wear the user code applies for the rest of that test.
 */
using System;
using UnityEngine;
using Xunit;

public class UserInfoTests : GameTest {
	public UserInfoTests() => GameDataBase.GetInstance().LoadData();

	// as IntroLoading does
	static UserInfo Load() { Common.mainUserInfo = new UserInfo(); Common.mainUserInfo.LoadData(); return Common.mainUserInfo; }

	static RifleData Rifle(int index) => GameDataBase.GetInstance().GetRifleData(index);

	[Fact]
	public void FirstRunInitialisesAndSavesEncryptedThenLoadRestoresTheSave() {
		UserInfo u = Load();
		// A new save gets the default rifle at 100 durability, the first scope and gear, three of
		// each help item and three Size medal entries.
		Assert.Equal(100, (int)u.riffleDurability[0]);
		Assert.True(u.scope[0] && u.arm[0] && !u.scope[1] && !u.arm[1]);
		Assert.Equal(3, (int)u.noWindItemCount);
		Assert.Equal(3, (int)u.zoomItemCount);
		Assert.Equal(new[] { MedalType.Size, MedalType.Size, MedalType.Size }, u.currentMedalTypes);
		string saved = PlayerPrefs.GetString("Userinfo", "");
		Assert.NotEqual("", saved);
		// No "<" in the stored text shows the save is not kept as readable markup.
		Assert.DoesNotContain("<", saved);
		u.SetUserGold(500, "test");
		u.level = 4;
		u.riffleDurability[0] = 40;
		u.SaveData();
		UserInfo back = Load();
		Assert.Equal(500, (int)back.gold);
		Assert.Equal(4, (int)back.level);
		Assert.Equal(40, (int)back.riffleDurability[0]);
		// An empty UUID is replaced by the device identifier when the save is loaded.
		back.userUUID = "";
		back.SaveData();
		Assert.Equal(SystemInfo.deviceUniqueIdentifier, (string)Load().userUUID);
	}

	[Fact]
	public void SaveFromAShorterStageTableIsPaddedWithNoMedalAndSavedAgain() {
		UserInfo u = Load();
		// A one-entry medal array is padded to three with Size on load, and the padded array is
		// written back to the save.
		u.currentMedalTypes = new[] { MedalType.Gold };
		u.SaveData();
		Load();
		Assert.Equal(new[] { MedalType.Gold, MedalType.Size, MedalType.Size }, Common.mainUserInfo.currentMedalTypes);
		Assert.Equal(3, Serializer.Deserialize<UserInfo>(SecurityPlayerPrefs.GetString("Userinfo", "")).currentMedalTypes.Length);
	}

	[Fact]
	public void BuyingOnEachTabTakesThePriceAndGrantsTheItemAndTheEquippedItemsGiveTheStats() {
		EquipmentViewContainer equipment = StartToLobby().equipmentViewContainer;
		UserInfo u = Common.mainUserInfo;
		u.SetUserGold(5000, "test");
		u.SetUserCash(100, "test");
		// Each entry is a tab name and an item index; the rifles, the bullet and the sight are
		// also equipped, while Gear 1 and the help items are only bought.
		foreach (string item in new[] { "Rifle 1", "Rifle 2", "Bullet 2", "Sights 2", "Gear 1", "HelpItem 0", "HelpItem 1" }) {
			equipment.OnSelectedMainTab(new GameObject(item.Split(' ')[0]));
			equipment.OnBuyItem(new GameObject(item.Split(' ')[1]));
			if (item != "Gear 1" && !item.StartsWith("HelpItem")) equipment.OnEquipItem(new GameObject(item.Split(' ')[1]));
		}
		Assert.Contains("GoldLabel: 3,000", Screen);
		u = Load();
		// The buys leave 5000 - 1000 - 600 - 200 - 200 = 3000 gold, matching the header's 3,000,
		// and 100 - 50 - 10 - 30 = 10 cash.
		Assert.Equal(5000 - 1000 - 600 - 200 - 200, (int)u.gold);
		Assert.Equal(100 - 50 - 10 - 30, (int)u.cash);
		// A bought rifle 1 starts at 50 durability, bullet 2 comes as 30 rounds, and the help
		// items raise each count from 3 to 6.
		Assert.Equal(50, (int)u.riffleDurability[1]);
		Assert.Equal(30, (int)u.bulletCount[2]);
		Assert.True(u.scope[2] && u.arm[1]);
		Assert.Equal(6, (int)u.noWindItemCount);
		Assert.Equal(6, (int)u.zoomItemCount);
		Assert.Equal(0.6f, u.GetAddBulletSpeed(), 4);
		Assert.Equal(0.4f, u.GetAddReloadSpeed(), 4);
		Assert.Equal(8f, u.GetZoomValue());
		Assert.Equal(0.5f, u.GetDecreaseWindPower());
		// Breaking the equipped rifle 2 drops bullet speed from 0.6 to 0.2 and reload speed to 0.
		u.riffleDurability[2] = 0;
		Assert.Equal(0.2f, u.GetAddBulletSpeed(), 4);
		Assert.Equal(0f, u.GetAddReloadSpeed());
		Rifle(1).durability = -1; // never wears out
		// Equipping rifle 1 with its never-wearing durability gives a bullet speed of 0.4 and a
		// reload speed of 0.2.
		u.BuyItem(MainMenuTab.Rifle, 1);
		u.SetEquipItem(MainMenuTab.Rifle, 1);
		Assert.Equal(0.4f, u.GetAddBulletSpeed(), 4);
		Assert.Equal(0.2f, u.GetAddReloadSpeed(), 4);
	}

	[Fact]
	public void GoldAndCashAddAndSaveAndLevelUpComesExactlyAtTheNextLevelsExpButNotAtMaxLevel() {
		UserInfo u = Load();
		// 300 and then -100 leave 200 gold, and the reload shows each change was saved.
		u.SetUserGold(300, "test");
		u.SetUserGold(-100, "test");
		u.SetUserCash(20, "test");
		u = Load();
		Assert.Equal(200, (int)u.gold);
		Assert.Equal(20, (int)u.cash);
		// From 0, 99 experience stays at level 1, and one more reaches exactly 100, level 2's
		// threshold.
		Assert.False(u.SetUserExpIsLevelUp(99));
		Assert.Equal(1, (int)u.level);
		Assert.True(u.SetUserExpIsLevelUp(1));
		Assert.Equal(2, (int)u.level);
		Assert.Equal(100, (int)u.expValue);
		// At level 10 even 5000 experience neither levels up nor changes the stored 100.
		u.level = 10;
		Assert.False(u.SetUserExpIsLevelUp(5000));
		Assert.Equal(10, (int)u.level);
		Assert.Equal(100, (int)u.expValue);
	}

	[Fact]
	public void EachShotWearsTheRifleAndUsesABulletDownToZeroThenFallsBackToTheDefaultBullet() {
		MainLobbyController lobby = StartToLobby();
		UserInfo u = Common.mainUserInfo;
		// A shot costs 3 durability, more than the 2 left, and durability stops at 0.
		Rifle(1).useDurability = 3;
		u.riffleDurability[1] = 2;
		u.bulletCount[1] = 1;
		u.SetEquipItem(MainMenuTab.Rifle, 1);
		u.SetEquipItem(MainMenuTab.Bullet, 1);
		lobby.OnEnterStage(GameDataBase.GetInstance().stageDatase[0]);
		Engine.Run(1);
		Press(KeyCode.Mouse0);
		// The shot is saved at once: the rifle is worn out, the last bullet is used, and the
		// equipped bullet falls back to index 0, after which ChangeDefaltBullet has nothing to
		// change.
		u = Load();
		Assert.Equal(0, (int)u.riffleDurability[1]);
		Assert.Equal(0, (int)u.bulletCount[1]);
		Assert.Equal(0, (int)u.currentBulletIndex);
		Assert.False(u.ChangeDefaltBullet());
	}

	[Fact]
	public void RepairCostsTheMissingShareAndAutoRepairPrefersAffordableDiaThenGold() {
		EquipmentViewContainer equipment = StartToLobby().equipmentViewContainer;
		UserInfo u = Common.mainUserInfo;
		Assert.Equal(250, Rifle(1).GetRepairPriceGold(25));
		Assert.Equal(2, Rifle(2).GetRepairPriceDia(90));
		u.gold = 1000;
		u.cash = 100;
		u.riffleDurability[1] = 10;
		u.riffleDurability[2] = 0;
		u.currentRiffleIndex = 1;
		// Gold repair of rifle 1 from 10 to 50 costs 400 gold (1000 to 600), and dia repair of
		// rifle 2 from 0 to 100 costs 20 cash (100 to 80).
		equipment.OnRepairRifle(new GameObject("Gold"));
		u.currentRiffleIndex = 2;
		equipment.OnRepairRifle(new GameObject("Dia"));
		Assert.Contains("GoldLabel: 600", Screen);
		u = Load();
		Assert.Equal(50, (int)u.riffleDurability[1]);
		Assert.Equal(100, (int)u.riffleDurability[2]);
		Assert.Equal(600, (int)u.gold);
		Assert.Equal(80, (int)u.cash);
		Rifle(1).repairDia = 10;
		u.currentRiffleIndex = 1;
		u.riffleDurability[1] = 0;
		// Auto repair is off until it is toggled, so this call returns false.
		Assert.False(u.autoRifleRepair());
		equipment.OnToggleAutoRepair();
		// With 5 cash the 10-dia price is out of reach, so 500 gold is paid: gold goes from 600 to
		// 100 and durability to 50.
		u.cash = 5;
		Assert.True(u.autoRifleRepair());
		Assert.Equal(100, (int)u.gold);
		Assert.Equal(50, (int)u.riffleDurability[1]);
		// A rifle with any durability left is not auto-repaired; once broken again with 80 cash,
		// dia is preferred, taking cash from 80 to 70 and keeping the gold.
		u.riffleDurability[1] = 1;
		u.cash = 80;
		Assert.False(u.autoRifleRepair());
		u.riffleDurability[1] = 0;
		Assert.True(u.autoRifleRepair());
		Assert.Equal(70, (int)u.cash);
		Assert.Equal(100, (int)u.gold);
		u.riffleDurability[1] = 0;
		// With 5 cash and 100 gold neither price can be paid, so the rifle stays broken.
		u.cash = 5;
		Assert.False(u.autoRifleRepair());
		Assert.Equal(0, (int)u.riffleDurability[1]);
		// The default rifle 0 is not auto-repaired, even at a price of 1 gold.
		Rifle(0).repairGold = 1;
		u.currentRiffleIndex = 0;
		u.riffleDurability[0] = 0;
		Assert.False(u.autoRifleRepair());
		Assert.Equal(100, (int)u.gold);
	}

	[Fact]
	public void RewardVideoAndSaveTimesRoundTripThroughASaveAndTheTotalScoreSumsTheModes() {
		UserInfo u = Load();
		// Unset times read as DateTime.MinValue.
		Assert.Equal(DateTime.MinValue, u.GetShowRewardVideoTime());
		Assert.Equal(DateTime.MinValue, u.GetSaveDateTime());
		DateTime shown = DateTime.UtcNow, saved = shown.AddDays(-1);
		u.SetShowRewardVideoTime(shown);
		u.SetSaveDateTime(saved);
		u.singleModeBestScore[0] = 120;
		u.singleModeBestScore[1] = 80;
		u.SaveData();
		u = Load();
		Assert.Equal(shown, u.GetShowRewardVideoTime());
		Assert.Equal(saved, u.GetSaveDateTime());
		// The two single-mode best scores add up to 120 + 80 = 200.
		Assert.Equal(200, u.GetTotalSingleModeScore());
	}
}
