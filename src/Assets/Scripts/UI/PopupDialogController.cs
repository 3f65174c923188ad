/*
 * Creates dialog popups from a prefab and tracks every open one in a static list. Create fills in
 * the title and message, shows Cancel only for OK/Cancel popups, and can first close all open
 * popups. OK, Cancel and the back key all end in Close, which removes and destroys the popup and
 * then sends the chosen callback to the target.
 */
using UnityEngine;
using System.Collections.Generic;

public class PopupDialogController : MonoBehaviour {
	static List<PopupDialogController> openPopups = new List<PopupDialogController>();

	PopupType popupType;
	GameObject target;
	string okFunction;
	string cancelFunction;
	string okParameter;

	public static PopupDialogController Create(string title, string message, PopupType popupType, GameObject target = null, string okFunction = "", string cancelFunction = "", string okParameter = "", bool closeAllPopups = false) {
		if(closeAllPopups) {
			foreach(PopupDialogController popup in openPopups) {
				// The check skips popups whose objects were already destroyed.
				if(popup) Destroy(popup.gameObject);
			}
			openPopups.Clear();
		}

		GameObject uiRoot = GameObject.Find("UI Root");
		// Without a UI Root object, the popup is created at the scene root.
		GameObject go = Instantiate(Common.ResourceLoad("Prefabs/UI/PopupDialog"), uiRoot == null ? null : uiRoot.transform) as GameObject;
		go.transform.FindChild("Title").GetComponent<UILabel>().text = title;
		go.transform.FindChild("Message").GetComponent<UILabel>().text = message;
		go.transform.FindChild("Cancel").gameObject.SetActive(popupType == PopupType.MB_OKCancle);

		PopupDialogController dialog = go.GetComponent<PopupDialogController>();
		dialog.popupType = popupType;
		dialog.target = target;
		dialog.okFunction = okFunction;
		dialog.cancelFunction = cancelFunction;
		dialog.okParameter = okParameter;
		openPopups.Add(dialog);
		return dialog;
	}

	public void OnOK() {
		Close(okFunction, okParameter);
	}

	public void OnCancel() {
		Close(cancelFunction, string.Empty);
	}

	public void AndroidBackKey() {
		if(popupType == PopupType.MB_OKCancle) {
			OnCancel();
		} else {
			OnOK();
		}
	}

	void Close(string function, string parameter) {
		openPopups.Remove(this);
		Destroy(gameObject);

		if(target == null || string.IsNullOrEmpty(function)) return;
		// An empty parameter sends the message with no argument.
		if(string.IsNullOrEmpty(parameter)) {
			target.SendMessage(function);
		} else {
			target.SendMessage(function, parameter);
		}
	}
}
