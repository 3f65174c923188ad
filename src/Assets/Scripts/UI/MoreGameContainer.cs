/*
 * Lists more-game packages as labels named by their ids. On close it destroys itself and notifies
 * the caller by SendMessage.
 */
using UnityEngine;

public class MoreGameContainer : MonoBehaviour {
	GameObject target;
	string callback;

	public void SetMoreGame(GameObject target, string callback) {
		this.target = target;
		this.callback = callback;
		foreach(MoreGamePackage package in MoreGameManager.Instance.moreGamePackages) {
			UIHelper.AddLabel(gameObject, package.id, package.id);
		}
	}

	public void OnClose() {
		Destroy(gameObject);
		target.SendMessage(callback);
	}
}
