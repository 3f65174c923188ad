// Stand-in for the Unity engine: Application, Screen, Input, Time, Debug, PlayerPrefs, JsonUtility, assets, audio.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;

namespace UnityEngine {
	public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }
	public enum SystemLanguage {
		Afrikaans, Arabic, Basque, Belarusian, Bulgarian, Catalan, Chinese, Czech, Danish, Dutch, English, Estonian, Faroese,
		Finnish, French, German, Greek, Hebrew, Hungarian, Icelandic, Indonesian, Italian, Japanese, Korean, Latvian, Lithuanian,
		Norwegian, Polish, Portuguese, Romanian, Russian, SerboCroatian, Slovak, Slovenian, Spanish, Swedish, Thai, Turkish,
		Ukrainian, Vietnamese, ChineseSimplified, ChineseTraditional, Unknown
	}
	public enum KeyCode { None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32, Mouse0 = 323, Mouse1 = 324 }

	public static class Application {
		public static NetworkReachability internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
		// the OS language, as LANG sets it (English when none)
		public static SystemLanguage systemLanguage = Enum.TryParse(System.Globalization.CultureInfo.CurrentUICulture.Parent.EnglishName, out SystemLanguage l) ? l : SystemLanguage.English;
		public static int targetFrameRate = -1;
		public static string version = "1.0.0";
		public static bool isQuitRequested;
		public static void OpenURL(string url) => Debug.Log("OpenURL: " + url);
		public static void Quit() { Debug.Log("Application.Quit"); isQuitRequested = true; }
	}
	public static class Screen {
		public static int width = 720, height = 1280;
		public static void SetResolution(int w, int h, bool full) { width = w; height = h; }
	}
	public static class QualitySettings {
		public static int vSyncCount = 1;
	}
	public static class SystemInfo {
		/// <summary>
		/// This is the same fixed string on every run, where Unity gives an identifier for the
		/// device.
		/// </summary>
		public static string deviceUniqueIdentifier => "0f1e2d3c4b5a69788796a5b4c3d2e1f0";
	}
	public static class Handheld {
		public static int vibrations;
		public static void Vibrate() => vibrations++;
	}
	public static class Input {
		public static bool multiTouchEnabled = true;
		public static bool GetKeyDown(KeyCode k) => Engine.keys.Contains(k);
		public static bool GetMouseButtonDown(int b) => GetKeyDown(KeyCode.Mouse0 + b);
	}
	public static class Time {
		public static float timeScale = 1f;
		public static float deltaTime { get; internal set; } = 0.025f;
		public static float time { get; internal set; }
	}
	public static class Debug {
		public static void Log(object m) => Console.WriteLine(m);
		public static void LogError(object m) => Log("Error: " + m);
		public static void DrawRay(Vector3 o, Vector3 d, Color c = default, float t = 0f) { }
	}

	// Kept in PlayerPrefs.txt in the current directory: a line `i|s<TAB>key<TAB>value` each, escaped.
	public static class PlayerPrefs {
		const string File = "PlayerPrefs.txt";
		static Dictionary<string, object> d;
		static Dictionary<string, object> D {
			get {
				if (d != null) return d;
				d = new Dictionary<string, object>();
				if (System.IO.File.Exists(File)) foreach (var l in System.IO.File.ReadAllLines(File)) {
					var p = l.Split('\t');
					var v = Uri.UnescapeDataString(p[2]);
					d[Uri.UnescapeDataString(p[1])] = p[0] == "i" ? int.Parse(v) : v;
				}
				return d;
			}
		}
		static T Get<T>(string k, T def) => D.TryGetValue(k, out var v) && v is T t ? t : def;
		/// <summary>
		/// Every set rewrites the whole file at once, where Unity writes changes to disk on Save or
		/// when the application quits.
		/// </summary>
		static void Set(string k, object v) { D[k] = v; Save(); }
		public static int GetInt(string k, int def = 0) => Get(k, def);
		public static string GetString(string k, string def = "") => Get(k, def);
		public static void SetInt(string k, int v) => Set(k, v);
		public static void SetString(string k, string v) => Set(k, v);
		public static void DeleteAll() { D.Clear(); Save(); }
		public static void Save() => System.IO.File.WriteAllLines(File, D.Select(p =>
			(p.Value is int ? "i\t" : "s\t") + Uri.EscapeDataString(p.Key) + "\t" + Uri.EscapeDataString(p.Value.ToString())));
	}

	public static class JsonUtility {
		static readonly JsonSerializerOptions o = new JsonSerializerOptions {
			IncludeFields = true, AllowTrailingCommas = true, ReadCommentHandling = JsonCommentHandling.Skip,
			NumberHandling = System.Text.Json.Serialization.JsonNumberHandling.AllowReadingFromString
		};
		/// <summary>
		/// System.Text.Json also fills public properties that have setters, which Unity's
		/// JsonUtility ignores.
		/// </summary>
		public static T FromJson<T>(string json) => JsonSerializer.Deserialize<T>(json, o);
	}

	public class Texture : Object {
		public int width, height;
	}
	public class Texture2D : Texture {
		public Texture2D() : this(2, 2) { }
		public Texture2D(int w, int h) { width = w; height = h; }
	}
	public class TextAsset : Object {
		public string text { get; }
		public TextAsset() : this("") { }
		public TextAsset(string t) { text = t; }
	}
	public class AudioClip : Object {
		/// <summary>
		/// Every clip lasts one second whatever it holds, and that length decides how long a
		/// non-looping AudioSource reports isPlaying.
		/// </summary>
		public float length = 1f;
	}
	public class AudioSource : Behaviour {
		bool playing;
		float start;
		public AudioClip clip;
		public bool loop;
		public bool isPlaying => playing && (loop || Time.time < start + (clip == null ? 0f : clip.length));
		public void Play() => PlayDelayed(0f);
		public void PlayDelayed(float d) { playing = true; start = Time.time + d; }
		public void Stop() => playing = false;
	}
}

namespace UnityEngine.UI {
	// Unity's uGUI: the scripts only name the namespace; a using directive needs one type in it.
	internal class Placeholder { }
}

namespace UnityEngine.SocialPlatforms {
	// The scripts only name the namespace; a using directive needs one type in it.
	internal class Placeholder { }
}
