// Stand-in for the Unity engine: the player loop (40 frames a second), scenes, prefabs, coroutines, Resources, WWW.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Reflection;
using System.Text;

namespace UnityEngine {
	public static class Engine {
		static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		static readonly Dictionary<string, Func<GameObject>> prefabs = new Dictionary<string, Func<GameObject>>();
		static readonly Dictionary<string, Object> assets = new Dictionary<string, Object>();
		static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
		static List<GameObject> objects = new List<GameObject>();
		static List<Coroutine> coroutines = new List<Coroutine>();
		static List<(Object o, float at)> doomed = new List<(Object, float)>();
		static List<Component> waking = new List<Component>();
		static AsyncOperation loading;
		static int depth, templates, frame;
		internal static HashSet<KeyCode> keys = new HashSet<KeyCode>(), pressed = new HashSet<KeyCode>();
		public static string SceneName { get; private set; }
		public static List<string> Errors = new List<string>();
		public static IEnumerable<GameObject> Objects => Live;
		internal static IEnumerable<GameObject> Live => objects.Where(g => !g.destroyed).ToList();

		public static void RegisterScene(string name, Action build) => scenes[name] = build;
		public static void RegisterPrefab(string path, Func<GameObject> build) => prefabs[path] = build;
		public static void PressKey(KeyCode k) => pressed.Add(k);
		public static void Run(float seconds) {
			for (int i = (int)Math.Round(seconds * 40); i > 0 && !Application.isQuitRequested; i--) Frame();
		}

		public static void LoadScene(string name) {
			if (!scenes.TryGetValue(name, out var build)) throw new ArgumentException("Unknown scene: " + name);
			foreach (var g in objects.ToArray()) if (g.transform.parent == null && !g.ddol) Kill(g);
			SceneName = name;
			Build(build);
		}
		static T Build<T>(Func<T> f) {
			depth++;
			try { return f(); } finally {
				if (--depth == 0) {
					var w = waking; waking = new List<Component>();
					foreach (var c in w) if (!c.destroyed && !c.awoken) Enable(c);
				}
			}
		}
		static void Build(Action a) => Build(() => { a(); return 0; });

		public static void Reset() {
			foreach (var g in objects.ToArray()) if (g.transform.parent == null) Kill(g);
			objects.Clear(); coroutines.Clear(); doomed.Clear(); waking.Clear(); assets.Clear(); keys.Clear(); pressed.Clear(); Errors.Clear();
			loading = null; SceneName = null; depth = templates = 0;
			Time.timeScale = 1f; Time.time = 0f;
			Application.isQuitRequested = false;
			Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
		}

		public static void Frame() {
			frame++;
			Time.time += Time.deltaTime = Time.timeScale / 40;
			keys = pressed; pressed = new HashSet<KeyCode>();
			if (loading != null) {
				if (loading.progress < 0.9f) loading.progress = 0.9f;
				else if (loading.allowSceneActivation) {
					var op = loading; loading = null;
					LoadScene(op.scene);
					op.progress = 1f; op.isDone = true;
				}
			}
			foreach (var d in doomed.Where(d => Time.time >= d.at).ToList()) { doomed.Remove(d); Kill(d.o); }
			// Each phase runs once a frame at a fixed 40 frames a second, while Unity's
			// FixedUpdate follows its own timestep and can run zero or several times in one frame.
			Phase("Start"); Phase("FixedUpdate"); Phase("Update");
			RunCoroutines(false);
			Phase("LateUpdate");
			RunCoroutines(true);
			keys = new HashSet<KeyCode>();
		}
		static void Phase(string name) {
			foreach (var m in Find(typeof(MonoBehaviour)).Cast<MonoBehaviour>().Where(m => m.enabled && m.awoken).ToList())
				if (!m.destroyed && m.started != (name == "Start")) {
					m.started = true;
					Call(m, name);
				}
		}

		internal static void Track(GameObject g) {
			if (templates > 0) g.template = true; else objects.Add(g);
		}
		internal static IEnumerable<Object> Find(Type t) =>
			Live.Where(g => g.activeInHierarchy).SelectMany(g => t == typeof(GameObject) ? new Object[] { g } : g.comps.Where(t.IsInstanceOfType).Cast<Object>());

		// Awake on first activation (queued while a scene or prefab builds), then OnEnable.
		internal static void Enable(Component c) {
			if (c.go.template || !(c is MonoBehaviour m) || !c.go.activeInHierarchy) return;
			if (!c.awoken) {
				if (depth > 0) { waking.Add(c); return; }
				c.awoken = true;
				Call(c, "Awake");
			}
			if (m.enabled && !m.destroyed) Call(c, "OnEnable");
		}
		internal static void Activate(GameObject g, bool on) {
			foreach (var o in g.Tree(!on)) foreach (var c in o.comps.ToArray()) {
				if (on) Enable(c);
				else if (c is MonoBehaviour m && m.awoken) {
					if (m.enabled) Call(m, "OnDisable");
					Stop(k => k.owner == m);
				}
			}
		}

		internal static MethodInfo Method(Type type, string name) {
			if (methods.TryGetValue((type, name), out var mi)) return mi;
			for (var t = type; mi == null && t != typeof(MonoBehaviour) && t != null; t = t.BaseType)
				mi = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
					.OrderBy(x => x.GetParameters().Length).FirstOrDefault(x => x.Name == name && x.GetParameters().Length <= 1);
			return methods[(type, name)] = mi;
		}
		internal static bool Call(Component c, string name, object arg = null, bool send = false) {
			var mi = Method(c.GetType(), name);
			if (mi == null || !send && mi.GetParameters().Length > 0) return false;
			try {
				var r = mi.Invoke(c, mi.GetParameters().Length == 0 ? null : new[] { arg });
				if (r is IEnumerator e) Start((MonoBehaviour)c, e);
			} catch (TargetInvocationException x) { Error(x.InnerException); }
			return true;
		}
		static void Error(Exception x) {
			var s = x.GetType().Name + ": " + x.Message + "\n" + x.StackTrace;
			Errors.Add(s);
			Console.Error.WriteLine(s);
		}

		internal static Coroutine Start(MonoBehaviour owner, IEnumerator e) {
			var c = new Coroutine { owner = owner, e = e };
			coroutines.Add(c);
			Step(c);
			return c;
		}
		internal static void Stop(Func<Coroutine, bool> f) { foreach (var c in coroutines.Where(f)) c.done = true; }
		static void Step(Coroutine c) {
			try {
				if (!c.e.MoveNext()) { c.done = true; return; }
			} catch (Exception x) { c.done = true; Error(x); return; }
			var w = c.wait = c.e.Current;
			c.frame = frame;
			if (w is WaitForSeconds s) c.until = Time.time + s.seconds;
			if (w is IEnumerator n) c.wait = Start(c.owner, n);
		}
		static bool Ready(Coroutine c) => c.wait switch {
			WaitForEndOfFrame _ => true,
			_ when c.frame == frame => false,
			WaitForSeconds _ => Time.time >= c.until,
			Coroutine k => k.done,
			AsyncOperation a => a.isDone,
			WWW w => w.isDone,
			_ => true
		};
		static void RunCoroutines(bool endOfFrame) {
			foreach (var c in coroutines.ToArray()) {
				if (c.done) continue;
				if (c.owner.destroyed || !c.owner.go.activeInHierarchy) c.done = true;
				else if (endOfFrame == c.wait is WaitForEndOfFrame && Ready(c)) Step(c);
			}
			coroutines.RemoveAll(c => c.done);
		}

		internal static void Destroy(Object o, float t) {
			// With no delay the object dies inside this call, OnDisable and OnDestroy included;
			// Unity defers the destruction until after the current Update loop.
			if (t > 0) doomed.Add((o, Time.time + t)); else Kill(o);
		}
		static void Kill(Object o) {
			if (o is null || o.destroyed) return;
			if (o is GameObject g) {
				foreach (var ch in g.transform.children.ToArray()) Kill(ch.go);
				foreach (var c in g.comps.Skip(1).ToArray()) Kill(c);
				g.transform.destroyed = true;
				g.transform._parent?.children.Remove(g.transform);
				objects.Remove(g);
			} else if (o is Component c) {
				if (c is Transform) { Kill(c.go); return; }
				if (c is MonoBehaviour m && m.awoken) {
					if (m.enabled && m.go.activeInHierarchy) Call(m, "OnDisable");
					Call(m, "OnDestroy");
				}
				c.go.comps.Remove(c);
			}
			o.destroyed = true;
		}

		internal static Object Clone(Object o, Transform parent, Vector3? pos, Quaternion? rot) {
			var src = o as GameObject ?? (o as Component)?.go;
			if (src == null) return o.Copy();
			var map = new Dictionary<Object, Object>();
			var copy = Build(() => {
				// Cloning a Resources prefab reruns its registered builder, so changes made to the
				// loaded prefab never reach its clones; Unity copies the object as it stands.
				var g = src.prefab != null ? prefabs[src.prefab]() : CopyTree(src, map, true);
				g.name = src.name + "(Clone)";
				g.transform.SetParent(parent, false);
				if (pos != null) { g.transform.position = pos.Value; g.transform.rotation = rot.Value; }
				return g;
			});
			return o is Component oc ? map.TryGetValue(oc, out var mc) ? mc : copy.GetComponent(o.GetType()) : copy;
		}
		static GameObject CopyTree(GameObject s, Dictionary<Object, Object> map, bool top) {
			var g = new GameObject(s.name) { tag = s.tag, layer = s.layer, active = s.active };
			var t = g.transform;
			t.localPosition = s.transform.localPosition; t.localRotation = s.transform.localRotation; t.localScale = s.transform.localScale;
			map[s] = g; map[s.transform] = t;
			foreach (var c in s.comps.Skip(1)) {
				// Each component is a shallow copy of every field, private and non-serialized ones
				// too, where Unity copies only serialized fields.
				var n = (Component)c.Copy();
				n.go = g; n.awoken = n.started = false;
				g.comps.Add(n);
				map[c] = n;
			}
			foreach (var ch in s.transform.children) CopyTree(ch.go, map, false).transform.SetParent(t, false);
			if (!top) return g;
			foreach (var n in map.Values.OfType<Component>().Where(x => !(x is Transform)).ToList()) {
				// Only fields that hold an Object directly are repointed to the copies, so lists
				// and arrays still reference the source objects, though Unity remaps those too.
				for (var ty = n.GetType(); ty != typeof(Component); ty = ty.BaseType)
					foreach (var f in ty.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
						if (f.GetValue(n) is Object v && map.TryGetValue(v, out var nv)) f.SetValue(n, nv);
				Enable(n);
			}
			return g;
		}

		internal static Object Load(string path, Type type) {
			var key = path + "|" + type.Name;
			if (assets.TryGetValue(key, out var a)) return a;
			var file = Path.Combine(AppContext.BaseDirectory, "Resources", path);
			// Images become blank 2×2 textures, and a missing path yields null only for TextAsset,
			// with other types getting a new empty object; Unity's Resources.Load returns null for
			// a missing asset.
			string ext = new[] { ".json", ".txt", ".bytes", ".png", ".jpg" }.FirstOrDefault(e => File.Exists(file + e));
			templates++;
			try {
				if (prefabs.TryGetValue(path, out var b)) { a = b(); ((GameObject)a).prefab = path; }
				else if (ext == ".png" || ext == ".jpg") a = new Texture2D(2, 2);
				else if (ext != null) a = new TextAsset(File.ReadAllText(file + ext));
				else if (type == typeof(TextAsset)) return null;
				else a = type == typeof(Object) || type == typeof(GameObject) ? new GameObject() : (Object)Activator.CreateInstance(type, true);
			} finally { templates--; }
			a.name = Path.GetFileName(path);
			return type.IsInstanceOfType(a) ? assets[key] = a : null;
		}

		public static string DumpScreen() {
			var sb = new StringBuilder("Scene: " + SceneName + "\n");
			foreach (var r in Live.Where(g => g.transform.parent == null))
				foreach (var g in r.Tree(false)) foreach (var c in g.comps.OfType<Behaviour>()) {
					if (!c.enabled) continue;
					string k = c.GetType().Name, m = k == "UILabel" ? "text" : k == "UISprite" ? "spriteName" : k == "UIProgressBar" ? "value" : k == "UITexture" ? "mainTexture" : null;
					if (m == null) continue;
					var t = c.GetType();
					object v = t.GetProperty(m)?.GetValue(c) ?? t.GetField(m)?.GetValue(c);
					var p = g.name;
					for (var x = g.transform.parent; x != null; x = x.parent) p = x.name + "/" + p;
					sb.Append(p + (k == "UILabel" ? "" : k == "UISprite" ? " (sprite)" : k == "UITexture" ? " (texture)" : " (bar)") + ": "
						+ (v is float f ? f.ToString("0.##", System.Globalization.CultureInfo.InvariantCulture) : v is Object o ? o.name : ("" + v).Replace("\n", "\\n")) + "\n");
				}
			return sb.ToString();
		}

		internal static void LoadAsync(AsyncOperation op) => loading = op;
		static readonly HttpClient http = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };
		internal static byte[] Fetch(string url) {
			if (!url.StartsWith("file:")) return http.GetByteArrayAsync(url).GetAwaiter().GetResult();
			var p = Uri.UnescapeDataString(url.Substring(5));
			if (p.StartsWith("//")) p = p.Substring(2);
			return File.ReadAllBytes(Path.Combine(AppContext.BaseDirectory, p));
		}
	}

	public class YieldInstruction { }
	public sealed class Coroutine : YieldInstruction {
		internal MonoBehaviour owner;
		internal IEnumerator e;
		internal object wait;
		internal float until;
		internal int frame;
		internal bool done;
	}
	public sealed class WaitForSeconds : YieldInstruction {
		internal float seconds;
		public WaitForSeconds(float s) { seconds = s; }
	}
	public sealed class WaitForEndOfFrame : YieldInstruction { }
	public class AsyncOperation : YieldInstruction {
		internal string scene;
		public bool isDone { get; internal set; }
		public float progress { get; internal set; }
		public bool allowSceneActivation = true;
	}

	public static class Resources {
		public static Object Load(string path) => Engine.Load(path, typeof(Object));
		public static Object Load(string path, Type t) => Engine.Load(path, t);
		public static T Load<T>(string path) where T : Object => (T)Engine.Load(path, typeof(T));
	}

	public class WWW : IDisposable {
		public string url, error;
		public byte[] bytes = new byte[0];
		public bool isDone = true;
		public float progress = 1f;
		public WWW(string url) {
			this.url = url;
			// The fetch blocks inside the constructor, so isDone is true at once; Unity's WWW
			// downloads in the background.
			try { bytes = Engine.Fetch(url); } catch (Exception x) { error = x.Message; }
		}
		public string text => Encoding.UTF8.GetString(bytes);
		/// <summary>
		/// This is always a blank 2×2 texture, whereas Unity decodes the downloaded image.
		/// </summary>
		public Texture2D texture => new Texture2D(2, 2) { name = Path.GetFileNameWithoutExtension(url) };
		public void Dispose() { }
	}
}

namespace UnityEngine.SceneManagement {
	public enum LoadSceneMode { Single, Additive }
	public static class SceneManager {
		public static AsyncOperation LoadSceneAsync(string name, LoadSceneMode mode = LoadSceneMode.Single) {
			var op = new AsyncOperation { scene = name };
			// The mode is ignored, so an Additive load still replaces the scene, unlike Unity,
			// which keeps the scenes already loaded.
			Engine.LoadAsync(op);
			return op;
		}
	}
}
