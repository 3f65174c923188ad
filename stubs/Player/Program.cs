// Stand-in for the Unity player: loads a scene, runs frames and reads typed commands from standard input.
using System;
using System.Collections;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;

public static class Program {
	const BindingFlags All = BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

	public static int Main(string[] args) {
		Scenes.Register();
		// With no argument this player opens 0_Intro by name, whereas Unity starts from the first
		// scene in the build settings.
		Engine.LoadScene(args.Length > 0 ? args[0] : "0_Intro");
		string line;
		while (!Application.isQuitRequested && (line = Console.ReadLine()) != null) {
			line = line.Trim();
			if (line == "") continue;
			Console.WriteLine("> " + line);
			if (line == "quit") break;
			try {
				Run(line);
			} catch (Exception x) {
				x = x is TargetInvocationException t ? t.InnerException : x;
				Console.WriteLine("error: " + x.GetType().Name + ": " + x.Message);
			}
		}
		return 0;
	}

	static void Run(string line) {
		var w = line.Split(' ', 2, StringSplitOptions.RemoveEmptyEntries);
		string arg = w.Length > 1 ? w[1].Trim() : null;
		switch (w[0]) {
			case "wait": Engine.Run(float.Parse(arg, CultureInfo.InvariantCulture)); break;
			case "key": Engine.PressKey(Enum.Parse<KeyCode>(arg, true)); break;
			case "offline": Application.internetReachability = NetworkReachability.NotReachable; break;
			case "online": Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork; break;
			case "screen": Console.Write(Engine.DumpScreen()); break;
			case "call": Call(arg); break;
			default: Console.WriteLine("error: unknown command: " + w[0]); break;
		}
	}

	// call Type.Method [ARG]: what a button does.
	static void Call(string spec) {
		var w = spec.Split(' ', 2, StringSplitOptions.RemoveEmptyEntries);
		int dot = w[0].LastIndexOf('.');
		string tn = w[0].Substring(0, dot), mn = w[0].Substring(dot + 1), arg = w.Length > 1 ? w[1].Trim() : null;
		var type = typeof(IntroLoading).Assembly.GetTypes().Concat(typeof(Engine).Assembly.GetTypes()).FirstOrDefault(t => t.Name == tn || t.FullName == tn)
			?? throw new ArgumentException("no type " + tn);
		MethodInfo m = null;
		for (var t = type; m == null && t != null; t = t.BaseType)
			m = t.GetMethods(All).FirstOrDefault(x => x.Name == mn && x.GetParameters().Length == (arg == null ? 0 : 1));
		if (m == null) throw new ArgumentException("no method " + mn + (arg == null ? "()" : "(ARG)") + " on " + tn);
		object target = null;
		if (!m.IsStatic) target = UnityEngine.Object.FindObjectOfType(type) ?? throw new ArgumentException("no active " + tn);
		var r = m.Invoke(target, arg == null ? null : new[] { Convert(arg, m.GetParameters()[0].ParameterType) });
		if (r is IEnumerator e) ((MonoBehaviour)target).StartCoroutine(e);
	}

	static object Convert(string a, Type p) {
		if (p == typeof(GameObject)) return GameObject.Find(a) ?? new GameObject(a);
		if (typeof(Component).IsAssignableFrom(p)) return GameObject.Find(a)?.GetComponent(p) ?? throw new ArgumentException("no active " + a + " with " + p.Name);
		if (p.IsEnum) return Enum.Parse(p, a, true);
		if (p == typeof(StageData)) return GameDataBase.GetInstance().stageDatase[int.Parse(a)];
		return System.Convert.ChangeType(a, p, CultureInfo.InvariantCulture);
	}
}
