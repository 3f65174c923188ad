/*
 * Serializable row types that JsonUtility fills from the game data JSON, one type per table:
 * stages, levels, rifles, bullets, scopes, arms, help items and shop entries. Only RifleData has
 * logic, which prices a repair in proportion to lost durability.
 */
using System;

[Serializable]
public class StageData {
	public int index;
	public string mapSceneName;
	public string stagePrefName;
	public float windMin;
	public float windMax;
	public float distStart;
	public float distEnd;
	public int limitTime;
	public int limitBullet;
	public bool isRushMode;
}

[Serializable]
public class LevelData {
	public int exp;
}

[Serializable]
public class RifleData {
	public int index;
	public float power;
	public float reloadSpeed;
	public int durability;
	public int useDurability;
	public int gold;
	public int dia;
	public int repairGold;
	public int repairDia;

	// 깎인 내구도 만큼 수리 가격
	public int GetRepairPriceGold(int durabilityLeft) {
		// Integer math truncates: repairGold 100, durability 50 and 20 left gives 100 * 30 / 50 =
		// 60. Durability must be nonzero.
		return repairGold * (durability - durabilityLeft) / durability;
	}

	public int GetRepairPriceDia(int durabilityLeft) {
		return repairDia * (durability - durabilityLeft) / durability;
	}
}

[Serializable]
public class BulletData {
	public float power;
	public float decreaseWind;
	public int count;
	public int gold;
	public int dia;
}

[Serializable]
public class ScopeData {
	public float zoom;
	public int gold;
	public int dia;
}

[Serializable]
public class ArmData {
	public int gold;
	public int dia;
}

[Serializable]
public class HelpItemData {
	public string prefName;
	public int count;
	public int gold;
	public int dia;
}

[Serializable]
public class ShopData {
	public enum ChargeType { Gold, Cash }

	public string itemId;
	public string localPrice;
	/// <summary>
	/// ChargeShopContainer sells Gold entries for dia and Cash entries through the store.
	/// </summary>
	public ChargeType chargeType;
	// count: 받는 수량, price: 골드 상품의 다이아 가격
	public int count;
	public int price;
}
