/*
 * Records the last score dealt to a target board and keeps a running total of all scores.
 */
using UnityEngine;

public class TargetBoardBase : MonoBehaviour {
	public float bulletHoleScale = 1;
	public int lastDamagedScore;
	public int totalDamaged;

	public void DamagedTarget(int score) {
		lastDamagedScore = score;
		totalDamaged += score;
		Debug.Log(name + " damaged: " + score);
	}
}
