/*
 * Each LateUpdate moves the camera to a fixed offset from either the normal or the zoom target and
 * points it at that target. It can ease in and shake.
 */
using UnityEngine;

public class FollowCamera : MonoBehaviour {
	public Transform target;
	public Transform zoomTarget;
	public bool isStaticMove;
	public bool isSlowFollow;
	public bool isZoomView;
	public Vector3 offset = new Vector3(-1, 0.5f, -2);
	float shakeTime;

	public void ResetCamera() {
		target = zoomTarget = null;
		isStaticMove = isSlowFollow = isZoomView = false;
		shakeTime = 0;
	}

	public void ShakeCamera(float time) {
		shakeTime = time;
	}

	void LateUpdate() {
		Transform look = isZoomView ? zoomTarget : target;
		if(look == null || isStaticMove) {
			return;
		}
		Vector3 to = look.position + offset;
		// Slow follow closes half the remaining gap each frame, so 4 units becomes 2 and then 1,
		// and the speed depends on the frame rate.
		transform.position = isSlowFollow ? transform.position + (to - transform.position) * 0.5f : to;
		if(shakeTime > 0) {
			shakeTime -= Time.deltaTime;
			transform.position += new Vector3(Random.Range(-0.05f, 0.05f), Random.Range(-0.05f, 0.05f), 0);
		}
		transform.LookAt(look);
	}
}
