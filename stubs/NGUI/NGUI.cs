// Stand-in for NGUI: the widgets the scripts set (label text, sprite name, texture, panel, progress bar, tweener).
using System;
using UnityEngine;

public class UILabel : MonoBehaviour {
	/// <summary>
	/// A plain field; NGUI's text setter also redraws the label.
	/// </summary>
	public string text = "";
}

public class UISprite : MonoBehaviour {
	public string spriteName = "";
}

public class UITexture : MonoBehaviour {
	public Texture mainTexture;
}

public class UIPanel : MonoBehaviour {
}

public class UIProgressBar : MonoBehaviour {
	public float value;
}

// plays tweenFactor from 0 to 1 (forward) or back (reverse) over duration seconds
public class UITweener : MonoBehaviour {
	public float duration = 1f;
	public float tweenFactor;
	float dir = 1f;

	public void ResetToBeginning() { tweenFactor = dir > 0 ? 0f : 1f; }
	public void PlayForward() { dir = 1f; enabled = true; }
	public void PlayReverse() { dir = -1f; enabled = true; }

	void Update() {
		tweenFactor = Math.Clamp(tweenFactor + dir * Time.deltaTime / duration, 0f, 1f);
		if (tweenFactor == (dir > 0 ? 1f : 0f)) enabled = false;
	}
}
