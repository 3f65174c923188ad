/*
 * Walks up from a transform, itself included, and returns the first component of type T, or null
 * if none is found.
 */
using UnityEngine;

public static class ClientUtil {
	public static T FindParentsByType<T>(Transform target) where T : Component {
		for(; target != null; target = target.parent) {
			T found = target.GetComponent<T>();
			if(found != null) {
				return found;
			}
		}
		return null;
	}
}
