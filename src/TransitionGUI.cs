using UnityEngine;
using System.Collections;

/// <summary>
/// Fades the whole screen to black, then quits or loads a level. The overlay object is made on the
/// first fade and goes away with the scene.
/// </summary>
public class TransitionGUI : MonoBehaviour {

	private const float defaultFadeTime = 1f;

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
		yield return FadeToBlack(time, false);
		Application.Quit();
	}

	public static IEnumerator SwitchLevel (string level, float time) {
		yield return FadeToBlack(time, false);
		Application.LoadLevel(level);
	}

	/// <summary>
	/// Fades for the default time, in real time when realTime is set, so a paused game still fades.
	/// </summary>
	public static IEnumerator SwitchLevel (string level, bool realTime) {
		yield return FadeToBlack(defaultFadeTime, realTime);
		Application.LoadLevel(level);
	}

	private static IEnumerator FadeToBlack (float time, bool realTime) {
		if (overlay == null) {
			overlay = new GameObject("TransitionGUI").AddComponent<TransitionGUI>();
		}
		Timer fadeTimer = new Timer(time, realTime);
		while (!fadeTimer.IsFinished()) {
			overlay.alpha = fadeTimer.Percent();
			yield return 0;
		}
		overlay.alpha = 1;
	}
}
