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
				shopItems.Add(UIHelper.AddLabel(gameObject, type + "_" + shopData.count, FMUtil.FormatComma(shopData.count) + " : " + price));
			}
		}
	}

	public void OnClose() {
		gameObject.SetActive(false);
		target.SendMessage(callback);
	}
}
