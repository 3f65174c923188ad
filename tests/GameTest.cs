/*
 * Base class for every scene test. Its static constructor registers the scenes once, and its
 * constructor resets the engine, prefs, network and language, every static field named instance or
 * _instance in the game's assembly, and the switches and event handlers of the ad and store SDKs.
 * Because that state is static and Log swaps Console.Out, the assembly turns off parallel tests.
 * The helpers start the game to the lobby, find components, dump the screen, capture the log and
 * press keys.
 */
using System;
using System.Linq;
using System.Reflection;
using GoogleMobileAds.Api;
using UnityEngine;
using UnityEngine.Advertisements;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test starts from a new install: no saved values, no objects, the game's and the SDKs' singletons anew.
public abstract class GameTest {
	static GameTest() => Scenes.Register();

	protected GameTest() {
		Engine.Reset();
		Engine.Errors.Clear();
		PlayerPrefs.DeleteAll();
		Application.systemLanguage = SystemLanguage.English;
		Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
		foreach (Type t in typeof(Common).Assembly.GetTypes())
			foreach (FieldInfo f in t.GetFields(BindingFlags.Static | BindingFlags.NonPublic))
				if (f.Name == "instance" || f.Name == "_instance") f.SetValue(null, null);
		Common.mainUserInfo = null;
		Common.isRandomShowedMainMenu = false;
		Advertisement.nextResult = ShowResult.Finished;
		AdColony.videoShown = true;
		Vungle.nextPlay = Vungle.Play.Completed;
		RewardBasedVideoAd.failLoad = null;
		UM_InAppPurchaseManager.isPaid = false;
		ClearEvents(typeof(Vungle), null);
		// Instance events are cleared on the current RewardBasedVideoAd.Instance, so handlers
		// added during earlier tests cannot fire.
		ClearEvents(typeof(RewardBasedVideoAd), RewardBasedVideoAd.Instance);
		UM_GameServiceManager.Instance.Disconnect();
	}

	static void ClearEvents(Type t, object target) {
		// When target is null the type's static fields are searched, otherwise the instance fields
		// on target; every delegate-typed field is set to null.
		foreach (FieldInfo f in t.GetFields(BindingFlags.NonPublic | BindingFlags.Public | (target == null ? BindingFlags.Static : BindingFlags.Instance)))
			if (typeof(Delegate).IsAssignableFrom(f.FieldType)) f.SetValue(target, null);
	}

	// The player's start: the intro scene until the lobby has started.
	protected MainLobbyController StartToLobby(float seconds = 6) {
		Engine.LoadScene("0_Intro");
		// Six seconds by default covers the intro; the assert fails if the lobby was not reached
		// in that time.
		Engine.Run(seconds);
		Assert.Equal("1_Lobby", Engine.SceneName);
		return UnityEngine.Object.FindObjectOfType<MainLobbyController>();
	}

	protected static T Find<T>() where T : Component => UnityEngine.Object.FindObjectOfType<T>();

	protected static string Screen => Engine.DumpScreen();

	// What the game logs while a runs.
	protected static string Log(Action a) {
		var o = Console.Out;
		var w = new System.IO.StringWriter();
		Console.SetOut(w);
		// Console.Out is restored even when a throws.
		try { a(); } finally { Console.SetOut(o); }
		return w.ToString();
	}

	protected static void Press(KeyCode key) {
		Engine.PressKey(key);
		Engine.Frame();
	}
}
