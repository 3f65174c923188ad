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
		Assert.Equal(100, (int)u.riffleDurability[0]);
		Assert.True(u.scope[0] && u.arm[0] && !u.scope[1] && !u.arm[1]);
		Assert.Equal(3, (int)u.noWindItemCount);
		Assert.Equal(3, (int)u.zoomItemCount);
		Assert.Equal(new[] { MedalType.Size, MedalType.Size, MedalType.Size }, u.currentMedalTypes);
		string saved = PlayerPrefs.GetString("Userinfo", "");
		Assert.NotEqual("", saved);
		Assert.DoesNotContain("<", saved);
		u.SetUserGold(500, "test");
		u.level = 4;
		u.riffleDurability[0] = 40;
		u.SaveData();
		UserInfo back = Load();
		Assert.Equal(500, (int)back.gold);
		Assert.Equal(4, (int)back.level);
		Assert.Equal(40, (int)back.riffleDurability[0]);
	}

	[Fact]
	public void SaveFromAShorterStageTableIsPaddedWithNoMedalAndSavedAgain() {
		UserInfo u = Load();
		u.currentMedalTypes = new[] { MedalType.Gold };
		u.SaveData();
		Load();
		Assert.Equal(new[] { MedalType.Gold, MedalType.Size, MedalType.Size }, Common.mainUserInfo.currentMedalTypes);
		Assert.Equal(3, Serializer.Deserialize<UserInfo>(SecurityPlayerPrefs.GetString("Userinfo", "")).currentMedalTypes.Length);
	}

	[Fact]
	public void BuyingOnEachTabTakesThePriceAndGrantsTheItemAndTheEquippedItemsGiveTheStats() {
		UserInfo u = Load();
		u.SetUserGold(5000, "test");
		u.SetUserCash(100, "test");
		u.BuyItem(MainMenuTab.Rifle, 1);
		u.BuyItem(MainMenuTab.Rifle, 2);
		u.BuyItem(MainMenuTab.Bullet, 2);
		u.BuyItem(MainMenuTab.Sights, 2);
		u.BuyItem(MainMenuTab.Gear, 1);
		u.BuyItem(MainMenuTab.HelpItem, 0);
		u.BuyItem(MainMenuTab.HelpItem, 1);
		u.SetEquipItem(MainMenuTab.Rifle, 2);
		u.SetEquipItem(MainMenuTab.Bullet, 2);
		u.SetEquipItem(MainMenuTab.Sights, 2);
		u = Load();
		Assert.Equal(5000 - 1000 - 600 - 200 - 200, (int)u.gold);
		Assert.Equal(100 - 50 - 10 - 30, (int)u.cash);
		Assert.Equal(50, (int)u.riffleDurability[1]);
		Assert.Equal(30, (int)u.bulletCount[2]);
		Assert.True(u.scope[2] && u.arm[1]);
		Assert.Equal(6, (int)u.noWindItemCount);
		Assert.Equal(6, (int)u.zoomItemCount);
		Assert.Equal(0.6f, u.GetAddBulletSpeed(), 4);
		Assert.Equal(0.4f, u.GetAddReloadSpeed(), 4);
		Assert.Equal(8f, u.GetZoomValue());
		Assert.Equal(0.5f, u.GetDecreaseWindPower());
		u.riffleDurability[2] = 0;
		Assert.Equal(0.2f, u.GetAddBulletSpeed(), 4);
		Assert.Equal(0f, u.GetAddReloadSpeed());
	}

	[Fact]
	public void GoldAndCashAddAndSaveAndLevelUpComesExactlyAtTheNextLevelsExpButNotAtMaxLevel() {
		UserInfo u = Load();
		u.SetUserGold(300, "test");
		u.SetUserGold(-100, "test");
		u.SetUserCash(20, "test");
		u = Load();
		Assert.Equal(200, (int)u.gold);
		Assert.Equal(20, (int)u.cash);
		Assert.False(u.SetUserExpIsLevelUp(99));
		Assert.Equal(1, (int)u.level);
		Assert.True(u.SetUserExpIsLevelUp(1));
		Assert.Equal(2, (int)u.level);
		Assert.Equal(100, (int)u.expValue);
		u.level = 10;
		Assert.False(u.SetUserExpIsLevelUp(5000));
		Assert.Equal(10, (int)u.level);
		Assert.Equal(100, (int)u.expValue);
	}

	[Fact]
	public void AGameWearsTheRifleAndUsesABulletDownToZeroThenFallsBackToTheDefaultBullet() {
		UserInfo u = Load();
		Rifle(1).useDurability = 3;
		u.riffleDurability[1] = 2;
		u.bulletCount[1] = 1;
		u.SetEquipItem(MainMenuTab.Rifle, 1);
		u.SetEquipItem(MainMenuTab.Bullet, 1);
		u.UpdateEquipItem();
		u = Load();
		Assert.Equal(0, (int)u.riffleDurability[1]);
		Assert.Equal(0, (int)u.bulletCount[1]);
		Assert.True(u.ChangeDefaltBullet());
		Assert.Equal(0, (int)Load().currentBulletIndex);
		Assert.False(Common.mainUserInfo.ChangeDefaltBullet());
	}

	[Fact]
	public void RepairCostsTheMissingShareAndAutoRepairPrefersAffordableDiaThenGold() {
		UserInfo u = Load();
		Assert.Equal(250, Rifle(1).GetRepairPriceGold(25));
		Assert.Equal(2, Rifle(2).GetRepairPriceDia(90));
		u.gold = 1000;
		u.cash = 100;
		u.riffleDurability[1] = 10;
		u.rifleRepair(Rifle(1), BuyType.Gold, 400);
		u.rifleRepair(Rifle(2), BuyType.Dia, 20);
		u = Load();
		Assert.Equal(50, (int)u.riffleDurability[1]);
		Assert.Equal(100, (int)u.riffleDurability[2]);
		Assert.Equal(600, (int)u.gold);
		Assert.Equal(80, (int)u.cash);
		Rifle(1).repairDia = 10;
		u.currentRiffleIndex = 1;
		u.riffleDurability[1] = 0;
		Assert.False(u.autoRifleRepair());
		u.isAutoRepair = true;
		u.cash = 5;
		Assert.True(u.autoRifleRepair());
		Assert.Equal(100, (int)u.gold);
		Assert.Equal(50, (int)u.riffleDurability[1]);
		u.riffleDurability[1] = 1;
		u.cash = 80;
		Assert.False(u.autoRifleRepair());
		u.riffleDurability[1] = 0;
		Assert.True(u.autoRifleRepair());
		Assert.Equal(70, (int)u.cash);
		Assert.Equal(100, (int)u.gold);
		u.riffleDurability[1] = 0;
		u.cash = 5;
		Assert.False(u.autoRifleRepair());
		Assert.Equal(0, (int)u.riffleDurability[1]);
		Rifle(0).repairGold = 1;
		u.currentRiffleIndex = 0;
		u.riffleDurability[0] = 0;
		Assert.False(u.autoRifleRepair());
		Assert.Equal(100, (int)u.gold);
	}

	[Fact]
	public void RewardVideoAndSaveTimesRoundTripThroughASaveAndTheTotalScoreSumsTheModes() {
		UserInfo u = Load();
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
		Assert.Equal(200, u.GetTotalSingleModeScore());
	}
}
