using UnityEngine;
using System.Collections;

/// <summary>
/// Fades the whole screen to black, then quits or loads a level. The overlay object is made on the
/// first fade, runs the fade as its own coroutine and goes away with the scene.
/// </summary>
public class TransitionGUI : MonoBehaviour {

	private const float DEFAULT_FADE_TIME = 1f;

	private static TransitionGUI overlay;

	private Texture2D black;
	private float alpha;

	void Awake () {
		black = new Texture2D(1, 1);
		black.SetPixel(0, 0, Color.black);
		black.Apply();
	}

	void OnGUI () {
		GUI.depth = int.MinValue;
		GUI.color = new Color(1, 1, 1, alpha);
		GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), black);
	}

	public static IEnumerator Exit (float time) {
		yield return Fade(time, false);
		Application.Quit();
	}

	public static IEnumerator SwitchLevel (string level, float time) {
		yield return Fade(time, false);
		Application.LoadLevel(level);
	}

	/// <summary>
	/// Fades for the default time, in real time when realTime is set.
	/// </summary>
	public static IEnumerator SwitchLevel (string level, bool realTime) {
		yield return Fade(DEFAULT_FADE_TIME, realTime);
		Application.LoadLevel(level);
	}

	private static Coroutine Fade (float time, bool realTime) {
		if (overlay == null) {
			overlay = new GameObject("TransitionGUI").AddComponent<TransitionGUI>();
		}
		return overlay.StartCoroutine(overlay.FadeToBlack(time, realTime));
	}

	private IEnumerator FadeToBlack (float time, bool realTime) {
		Timer fadeTimer = new Timer(time, realTime);
		while (!fadeTimer.IsFinished()) {
			alpha = fadeTimer.Percent();
			yield return 0;
		}
		alpha = 1;
	}
}
