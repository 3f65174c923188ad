/*
 * Handles equipment screen buttons. The selected tab decides which item kind buy and equip act on.
 * Button names carry item indexes or the currency. Repair prices the equipped rifle by its
 * remaining durability.
 */
using UnityEngine;
using Assets.Scripts.Util;

public class EquipmentViewContainer : MonoBehaviour {
	public GameObject abilityHelpInfoPopup;
	public MainMenuTab selectedMainTab;

	public void OnSelectedMainTab(GameObject tab) {
		// Buy and equip read this, so a tab should be chosen before them.
		selectedMainTab = EnumUtil<MainMenuTab>.Parse(tab.name);
	}

	public void OnCloseAbilityInfoPopup() {
		abilityHelpInfoPopup.SetActive(false);
	}

	// 아이템 버튼: 버튼 이름이 아이템 번호
	public void OnBuyItem(GameObject itemButton) {
		Common.mainUserInfo.BuyItem(selectedMainTab, int.Parse(itemButton.name));
		MainLobbyController._instance.UpdateUserInfo();
	}

	public void OnEquipItem(GameObject itemButton) {
		Common.mainUserInfo.SetEquipItem(selectedMainTab, int.Parse(itemButton.name));
	}

	// 수리 버튼: 버튼 이름이 BuyType
	public void OnRepairRifle(GameObject buyTypeButton) {
		BuyType buyType = EnumUtil<BuyType>.Parse(buyTypeButton.name);
		RifleData rifleData = Common.mainUserInfo.GetEquipRifleData();
		int durabilityLeft = Common.mainUserInfo.riffleDurability[rifleData.index];
		// Example: repairDia 50, durability 100 and 40 left costs 50 * 60 / 100 = 30.
		int price = buyType == BuyType.Gold ? rifleData.GetRepairPriceGold(durabilityLeft) : rifleData.GetRepairPriceDia(durabilityLeft);
		Common.mainUserInfo.rifleRepair(rifleData, buyType, price);
		MainLobbyController._instance.UpdateUserInfo();
	}

	public void OnToggleAutoRepair() {
		Common.mainUserInfo.isAutoRepair = !Common.mainUserInfo.isAutoRepair;
		Common.mainUserInfo.SaveData();
	}
}
