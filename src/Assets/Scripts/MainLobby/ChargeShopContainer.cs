/*
 * Shows a gold or cash shop list and handles purchases, notifying a caller by SendMessage after
 * each purchase and on close. SetShopData rebuilds one label per matching ShopData, named
 * type_count, and OnBuyItem finds the entry again by that name. Gold buys take the price from cash
 * and add gold at once. Cash buys wait for the store callback behind a loading panel.
 */
using UnityEngine;
using System.Collections.Generic;

public class ChargeShopContainer : MonoBehaviour {
	public GameObject loadingTopPanel;

	List<GameObject> shopItems = new List<GameObject>();
	GameObject target;
	string callback;

	public void SetShopData(ShopData.ChargeType type, GameObject target, string callback) {
		this.target = target;
		this.callback = callback;
		gameObject.SetActive(true);

		foreach(GameObject item in shopItems) {
			Destroy(item);
		}
		shopItems.Clear();
		// 골드 상품은 다이아 가격, 캐시 상품은 현지 가격
		foreach(ShopData shopData in GameDataBase.GetInstance().shopDatase) {
			if(shopData.chargeType == type) {
				string price = type == ShopData.ChargeType.Gold ? FMUtil.FormatComma(shopData.price) : shopData.localPrice;
				// Example: a gold entry with count 1000 and price 10 gives a label named Gold_1000
				// that reads 1,000 : 10.
				shopItems.Add(UIHelper.AddLabel(gameObject, type + "_" + shopData.count, FMUtil.FormatComma(shopData.count) + " : " + price));
			}
		}
	}

	// 목록 항목 버튼: 버튼 이름이 "종류_개수"
	public void OnBuyItem(GameObject itemButton) {
		// Find returns the first entry whose type and count match, so two entries sharing both
		// resolve to the first.
		ShopData shopData = GameDataBase.GetInstance().shopDatase.Find(data => data.chargeType + "_" + data.count == itemButton.name);
		if(shopData.chargeType == ShopData.ChargeType.Gold) {
			Common.mainUserInfo.SetUserCash(-shopData.price, "BuyGold");
			Common.mainUserInfo.SetUserGold(shopData.count, "BuyGold");
			target.SendMessage(callback);
			return;
		}
		// 캐시 상품은 스토어 결제가 끝날 때까지 대기
		loadingTopPanel.SetActive(true);
		UM_InAppPurchaseManager.Client.Purchase(shopData.itemId, isPaid => OnPurchaseFinished(shopData, isPaid));
	}

	void OnPurchaseFinished(ShopData shopData, bool isPaid) {
		loadingTopPanel.SetActive(false);
		if(isPaid) {
			Common.mainUserInfo.SetUserCash(shopData.count, "BuyCash");
			target.SendMessage(callback);
		} else {
			PopupDialogController.Create(LocalStringDatabase.GetString("UI_PurchaseFailTitle"), LocalStringDatabase.GetString("UI_PurchaseFailDesc"), PopupType.MB_OK);
		}
	}

	public void OnClose() {
		gameObject.SetActive(false);
		target.SendMessage(callback);
	}
}
