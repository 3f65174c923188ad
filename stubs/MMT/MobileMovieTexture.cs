// Stand-in for Mobile Movie Texture: plays the movie at Path; with no video decoder here it ends on the next frame.
using System.Collections;
using UnityEngine;

namespace MMT {
	public class MobileMovieTexture : MonoBehaviour {
		public delegate void OnFinished(MobileMovieTexture sender);
		public event OnFinished onFinished;

		public string Path;
		public bool AbsolutePath;

		public void Play() {
			Debug.Log("MobileMovieTexture: play " + Path);
			StartCoroutine(PlayToEnd());
		}

		IEnumerator PlayToEnd() {
			// Finishes after one frame here; the real player plays the whole movie first.
			yield return null;
			onFinished?.Invoke(this);
		}
	}
}
