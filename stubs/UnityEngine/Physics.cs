// Stand-in for the Unity engine: Physics.Raycast against box colliders, Collider, BoxCollider, Rigidbody, LayerMask.
using System;
using System.Linq;

namespace UnityEngine {
	/// <summary>
	/// Imitates Unity physics with box colliders only: Raycast returns the nearest entry point
	/// among enabled BoxColliders, and Rigidbody is plain fields that nothing simulates, unlike
	/// Unity, where the engine moves bodies by velocity.
	/// </summary>
	public class Collider : Behaviour { }
	public class BoxCollider : Collider {
		public Vector3 center, size = Vector3.one;
	}
	public class Rigidbody : Component {
		public bool isKinematic;
		public Vector3 velocity;
	}

	public struct RaycastHit {
		public Vector3 point;
		public float distance;
		public Collider collider;
		public Transform transform => collider.transform;
	}

	public static class Physics {
		// Axis-aligned boxes (position + center, size * lossyScale); the box the ray starts in is not hit, as in Unity.
		public static bool Raycast(Vector3 origin, Vector3 dir, out RaycastHit hit, float maxDistance = Mathf.Infinity, int layerMask = -5) {
			hit = default;
			dir = dir.normalized;
			float best = maxDistance;
			foreach (BoxCollider b in Object.FindObjectsOfType<BoxCollider>()) {
				if (!b.enabled || (layerMask & 1 << b.gameObject.layer) == 0) continue;
				var s = b.transform.lossyScale;
				Vector3 c = b.transform.position + Vector3.Scale(b.center, s), h = Vector3.Scale(b.size, s) / 2;
				float[] o = { origin.x - c.x, origin.y - c.y, origin.z - c.z }, d = { dir.x, dir.y, dir.z }, e = { Math.Abs(h.x), Math.Abs(h.y), Math.Abs(h.z) };
				if (Enumerable.Range(0, 3).All(i => Math.Abs(o[i]) <= e[i])) continue;
				float tmin = 0, tmax = float.MaxValue;
				for (int i = 0; i < 3 && tmin <= tmax; i++) {
					if (Math.Abs(d[i]) < 1e-9f) { if (Math.Abs(o[i]) > e[i]) tmin = float.MaxValue; continue; }
					float t1 = (-e[i] - o[i]) / d[i], t2 = (e[i] - o[i]) / d[i];
					tmin = Math.Max(tmin, Math.Min(t1, t2));
					tmax = Math.Min(tmax, Math.Max(t1, t2));
				}
				if (tmin <= tmax && tmin <= best) {
					best = tmin;
					hit = new RaycastHit { point = origin + dir * tmin, distance = tmin, collider = b };
				}
			}
			return hit.collider != null;
		}
	}

	public static class LayerMask {
		static readonly string[] names = { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI", "", "", "BonusGold", "BonusCash" };
		/// <summary>
		/// Names come from this fixed table, unlike Unity, which reads them from the project's
		/// layer settings.
		/// </summary>
		public static int NameToLayer(string n) => Array.IndexOf(names, n) is int i && i >= 0 && n != "" ? i : -1;
	}
}
