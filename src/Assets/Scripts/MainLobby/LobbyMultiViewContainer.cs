/*
 * Hides the leave-room button when the player leaves a multiplayer room.
 */
using UnityEngine;

public class LobbyMultiViewContainer : MonoBehaviour {
	public GameObject leaveRoomButton;

	public void OnLeaveRoom() {
		leaveRoomButton.SetActive(false);
	}
}
