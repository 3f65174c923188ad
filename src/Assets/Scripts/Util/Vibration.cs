/*
 * Vibrates the handheld device once through Unity's Handheld.Vibrate.
 */
using UnityEngine;

public static class Vibration {
	public static void Vibrate(long milliseconds) {
		Handheld.Vibrate();
	}
}
