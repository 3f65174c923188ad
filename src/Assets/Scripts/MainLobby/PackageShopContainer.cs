/*
 * Package shop panel that its initializer and its close button both hide.
 */
using UnityEngine;

public class PackageShopContainer : MonoBehaviour {
	public void PackageShopInitialize() {
		gameObject.SetActive(false);
	}

	public void OnClose() {
		gameObject.SetActive(false);
	}
}
