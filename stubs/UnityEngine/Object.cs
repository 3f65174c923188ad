// Stand-in for the Unity engine: Object, GameObject, Component, Behaviour, MonoBehaviour, Transform, attributes.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine {
	public class Object {
		internal bool destroyed;
		string _name;
		public virtual string name { get => _name; set => _name = value; }
		static bool Dead(Object o) => (object)o == null || o.destroyed;
		public static implicit operator bool(Object o) => !Dead(o);
		public static bool operator ==(Object a, Object b) => Dead(a) || Dead(b) ? Dead(a) && Dead(b) : ReferenceEquals(a, b);
		public static bool operator !=(Object a, Object b) => !(a == b);
		public override bool Equals(object o) => o is Object u ? this == u : o == null && Dead(this);
		public override int GetHashCode() => base.GetHashCode();
		internal Object Copy() => (Object)MemberwiseClone();
		public static void Destroy(Object o, float t = 0f) => Engine.Destroy(o, t);
		public static void DontDestroyOnLoad(Object o) {
			// Any object is promoted to its root, which then survives scene loads with its whole
			// tree; Unity honours DontDestroyOnLoad only on root objects.
			var t = (o as GameObject)?.transform ?? (o as Component)?.transform;
			while (t.parent != null) t = t.parent;
			t.gameObject.ddol = true;
		}
		public static T FindObjectOfType<T>() where T : Object => (T)FindObjectOfType(typeof(T));
		public static Object FindObjectOfType(Type t) => Engine.Find(t).FirstOrDefault();
		public static T[] FindObjectsOfType<T>() where T : Object => Engine.Find(typeof(T)).Cast<T>().ToArray();
		public static Object Instantiate(Object o) => Engine.Clone(o, null, null, null);
		public static Object Instantiate(Object o, Transform parent) => Engine.Clone(o, parent, null, null);
		public static Object Instantiate(Object o, Vector3 p, Quaternion r) => Engine.Clone(o, null, p, r);
		public static Object Instantiate(Object o, Vector3 p, Quaternion r, Transform parent) => Engine.Clone(o, parent, p, r);
		public static T Instantiate<T>(T o) where T : Object => (T)Engine.Clone(o, null, null, null);
		public static T Instantiate<T>(T o, Transform parent) where T : Object => (T)Engine.Clone(o, parent, null, null);
		public static T Instantiate<T>(T o, Vector3 p, Quaternion r) where T : Object => (T)Engine.Clone(o, null, p, r);
		public static T Instantiate<T>(T o, Vector3 p, Quaternion r, Transform parent) where T : Object => (T)Engine.Clone(o, parent, p, r);
	}

	public class GameObject : Object {
		internal List<Component> comps = new List<Component>();
		internal bool active = true, template, ddol;
		internal string prefab;
		public string tag = "Untagged";
		public int layer;
		public Transform transform { get; }
		public GameObject gameObject => this;
		public GameObject() : this("New Game Object") { }
		public GameObject(string name) {
			this.name = name;
			transform = new Transform { go = this };
			comps.Add(transform);
			Engine.Track(this);
		}
		public bool activeSelf => active;
		public bool activeInHierarchy => active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
		public void SetActive(bool v) {
			if (active == v) return;
			bool was = activeInHierarchy;
			active = v;
			if (was != activeInHierarchy) Engine.Activate(this, !was);
		}
		public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
		public Component AddComponent(Type t) {
			foreach (RequireComponent r in t.GetCustomAttributes(typeof(RequireComponent), true))
				foreach (var rt in new[] { r.m_Type0, r.m_Type1, r.m_Type2 })
					if (rt != null && GetComponent(rt) == null) AddComponent(rt);
			var c = (Component)Activator.CreateInstance(t, true);
			c.go = this;
			comps.Add(c);
			Engine.Enable(c);
			return c;
		}
		public T GetComponent<T>() => comps.OfType<T>().FirstOrDefault();
		public Component GetComponent(Type t) => comps.FirstOrDefault(t.IsInstanceOfType);
		public T[] GetComponents<T>() => comps.OfType<T>().ToArray();
		internal IEnumerable<GameObject> Tree(bool all) {
			if (!all && !activeInHierarchy) yield break;
			yield return this;
			foreach (var c in transform.children.ToArray()) foreach (var g in c.go.Tree(all)) yield return g;
		}
		public T[] GetComponentsInChildren<T>(bool inactive = false) => Tree(inactive).SelectMany(g => g.comps.OfType<T>()).ToArray();
		public T GetComponentInParent<T>() {
			for (var t = transform; t != null; t = t.parent) { var c = t.go.GetComponent<T>(); if (c != null) return c; }
			return default;
		}
		public void SendMessage(string m, object arg = null) {
			bool got = false;
			// Components of an inactive object get the message too, where Unity sends nothing to
			// inactive objects.
			foreach (var c in comps.OfType<MonoBehaviour>().ToArray()) got |= Engine.Call(c, m, arg, true);
			if (!got) Debug.LogError("SendMessage " + m + " has no receiver!");
		}
		public static GameObject Find(string n) => Engine.Live.FirstOrDefault(g => g.name == n && g.activeInHierarchy);
	}

	public class Component : Object {
		internal GameObject go;
		internal bool awoken, started;
		public GameObject gameObject => go;
		public Transform transform => go.transform;
		public override string name { get => go.name; set => go.name = value; }
		public string tag { get => go.tag; set => go.tag = value; }
		public T GetComponent<T>() => go.GetComponent<T>();
		public Component GetComponent(Type t) => go.GetComponent(t);
		public T[] GetComponents<T>() => go.GetComponents<T>();
		public T GetComponentInParent<T>() => go.GetComponentInParent<T>();
		public void SendMessage(string m, object arg = null) => go.SendMessage(m, arg);
	}

	public class Behaviour : Component {
		bool _enabled = true;
		public bool enabled {
			get => _enabled;
			set {
				if (_enabled == value) return;
				_enabled = value;
				if (awoken && go.activeInHierarchy) Engine.Call(this, value ? "OnEnable" : "OnDisable");
			}
		}
	}

	public class MonoBehaviour : Behaviour {
		/// <summary>
		/// The coroutine starts even on an inactive object and runs to its first yield before the
		/// frame loop drops it; Unity refuses and logs an error.
		/// </summary>
		public Coroutine StartCoroutine(IEnumerator e) => Engine.Start(this, e);
		public void StopAllCoroutines() => Engine.Stop(c => c.owner == this);
	}

	public class Transform : Component {
		internal Transform _parent;
		internal List<Transform> children = new List<Transform>();
		public Vector3 localPosition, localScale = Vector3.one;
		public Quaternion localRotation = Quaternion.identity;
		public Transform parent { get => _parent; set => SetParent(value); }
		public void SetParent(Transform p, bool worldStays = true) {
			var w = position;
			_parent?.children.Remove(this);
			_parent = p;
			p?.children.Add(this);
			// Only the world position is kept, not the rotation or scale as in Unity.
			if (worldStays) position = w;
		}
		public Transform Find(string n) {
			var t = this;
			foreach (var p in n.Split('/')) if ((t = t?.children.FirstOrDefault(c => c.name == p)) == null) return null;
			return t;
		}
		public Transform FindChild(string n) => Find(n);
		public Vector3 position {
			// World position is the parent's position plus the local one, ignoring the parent's
			// rotation and scale, which Unity applies.
			get => _parent == null ? localPosition : _parent.position + localPosition;
			set => localPosition = _parent == null ? value : value - _parent.position;
		}
		public Quaternion rotation {
			get => _parent == null ? localRotation : _parent.rotation * localRotation;
			set => localRotation = _parent == null ? value : Quaternion.Inverse(_parent.rotation) * value;
		}
		public Vector3 lossyScale => _parent == null ? localScale : Vector3.Scale(_parent.lossyScale, localScale);
		public Vector3 forward => rotation * Vector3.forward;
		public void LookAt(Transform t) => LookAt(t.position);
		public void LookAt(Vector3 p) { if (p != position) rotation = Quaternion.LookRotation(p - position); }
	}

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true, Inherited = true)]
	public class RequireComponent : Attribute {
		public Type m_Type0, m_Type1, m_Type2;
		public RequireComponent(Type a, Type b = null, Type c = null) { m_Type0 = a; m_Type1 = b; m_Type2 = c; }
	}
}
