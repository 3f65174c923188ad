using UnityEngine;
using Assets.Scripts.Util;

public class EquipmentViewContainer : MonoBehaviour {
	public GameObject abilityHelpInfoPopup;
	public MainMenuTab selectedMainTab;

	public void OnSelectedMainTab(GameObject tab) {
		selectedMainTab = EnumUtil<MainMenuTab>.Parse(tab.name);
	}

	public void OnCloseAbilityInfoPopup() {
		abilityHelpInfoPopup.SetActive(false);
	}
}
