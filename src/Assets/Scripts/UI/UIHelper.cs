/*
 * Restarts UI tweeners on an object, or on its children too, from their beginning in the forward
 * or reverse direction, and adds named text labels for lists.
 */
using UnityEngine;

public static class UIHelper {
	public static void ResetForwardTweener(GameObject go, bool includeChildren) {
		foreach(UITweener tweener in GetTweeners(go, includeChildren)) {
			tweener.PlayForward();
			tweener.ResetToBeginning();
		}
	}

	public static void ResetReverseTweener(GameObject go, bool includeChildren) {
		foreach(UITweener tweener in GetTweeners(go, includeChildren)) {
			tweener.PlayReverse();
			tweener.ResetToBeginning();
		}
	}

	static UITweener[] GetTweeners(GameObject go, bool includeChildren) {
		return includeChildren ? go.GetComponentsInChildren<UITweener>() : go.GetComponents<UITweener>();
	}

	// 목록 항목 라벨 생성
	public static GameObject AddLabel(GameObject parent, string name, string text) {
		GameObject go = new GameObject(name);
		go.transform.parent = parent.transform;
		// The name matters to callers that later look items up by it, such as the charge shop.
		go.AddComponent<UILabel>().text = text;
		return go;
	}
}
