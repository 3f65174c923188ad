/*
 * Plays one looping background track and named sound effects through AudioSources added to a
 * single persistent object. Instance reuses a SoundManager found in the scene before creating one.
 * BGM and SFX each follow an on or off switch read from Prefs and changed through SetEnableBGM and
 * SetEnableSFX.
 */
using UnityEngine;
using System.Collections.Generic;

public class SoundManager : MonoBehaviour {
	private static SoundManager _instance;
	public static SoundManager Instance {
		get {
			if(null == _instance) {
				_instance = GameObject.FindObjectOfType<SoundManager>();
				if(!_instance) {
					GameObject go = new GameObject("SoundManager");
					_instance = go.AddComponent<SoundManager>();
					DontDestroyOnLoad(go);
				}
			}
			return _instance;
		}
	}

	AudioSource bgmSource;
	Dictionary<string, AudioSource> sfxSources = new Dictionary<string, AudioSource>();
	bool isEnableSFX;

	void Awake() {
		isEnableSFX = Prefs.GetBoolean(PrefsKeys.SettingSFX, true);
	}

	public void InitializeBGM() {
		if(bgmSource == null) {
			bgmSource = gameObject.AddComponent<AudioSource>();
			bgmSource.loop = true;
		}
	}

	public void PlayBGM(BGMSound bgmSound) {
		InitializeBGM();
		bgmSource.clip = Resources.Load<AudioClip>("Sound/" + bgmSound);
		// Stopping first lets SetEnableBGM start the new clip, since it plays only when nothing is
		// playing.
		bgmSource.Stop();
		SetEnableBGM(Prefs.GetBoolean(PrefsKeys.SettingBGM, true));
	}

	public void StopBGM() {
		InitializeBGM();
		bgmSource.Stop();
	}

	public bool IsPlayBGM() {
		return bgmSource != null && bgmSource.isPlaying;
	}

	public void SetEnableBGM(bool enable) {
		InitializeBGM();
		if(enable == false) {
			bgmSource.Stop();
		} else if(bgmSource.isPlaying == false) {
			bgmSource.Play();
		}
	}

	public void SetEnableSFX(bool enable) {
		isEnableSFX = enable;
		if(enable == false) {
			// This stops effects already playing, and PlaySFX refuses new ones while SFX is
			// disabled.
			foreach(AudioSource source in sfxSources.Values) {
				source.Stop();
			}
		}
	}

	public void PreloadSFX(string name) {
		// Each name gets one AudioSource, so replaying a sound restarts it instead of layering a
		// second copy.
		if(sfxSources.ContainsKey(name) == false) {
			AudioSource source = gameObject.AddComponent<AudioSource>();
			source.clip = Resources.Load<AudioClip>("Sound/" + name);
			sfxSources[name] = source;
		}
	}

	public void PlaySFX(string name, float delay = 0f, bool loop = false) {
		if(isEnableSFX == false) {
			return;
		}
		PreloadSFX(name);
		sfxSources[name].loop = loop;
		sfxSources[name].PlayDelayed(delay);
	}
}
