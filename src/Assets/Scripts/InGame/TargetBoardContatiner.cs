/*
 * Holds the hit effect, the hit sound name and the pierce flag of a target.
 */
using UnityEngine;

public class TargetBoardContatiner : MonoBehaviour {
	public GameObject targetHitEffect;
	public string targetHitSoundName;
	// 관통되는 타겟
	public bool isWeakTarget;
}
