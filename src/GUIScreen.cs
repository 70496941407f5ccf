using UnityEngine;
using System.Collections;

/// <summary>
/// A menu screen laid out for a 1920 x 1080 target area. It draws itself in OnGUI while displayed,
/// at its depth, scaled to the screen as MenuCloudsGUI is, offset by Move and faded by Enable and
/// Disable. No button press counts while it is transitioning.
/// </summary>
public abstract class GUIScreen : GUIObject {

	public static float targetWidth = 1920f;
	public static float targetHeight = 1080f;
	public static Vector2 screenCenter = new Vector2(targetWidth/2, targetHeight/2);
	public static Rect ScreenBounds = new Rect(0, 0, targetWidth, targetHeight);

	public GUISkin skin;
	public int depth = 10;
	public bool displayed;
	public bool transitioning;

	private Vector3 resolutionTransform;
	private Vector2 displacement;
	private Rect movingBounds;
	private float alpha = 1;

	protected virtual void Awake () {
		// The smaller of the width and height ratios, so the whole target area fits, centered.
		float transformAmt = Mathf.Min(Screen.width / targetWidth, Screen.height / targetHeight);
		resolutionTransform = new Vector3(transformAmt, transformAmt, 1);
		displacement = new Vector2((Screen.width/transformAmt - targetWidth)/2, (Screen.height/transformAmt - targetHeight)/2);
	}

	/// <summary>
	/// Screens draw themselves in OnGUI under their own matrix, so they are not registered with
	/// GUIHandler.
	/// </summary>
	public override void Init () {
	}

	void OnGUI () {
		if (displayed) {
			if (skin != null) {
				GUI.skin = skin;
			}
			GUI.depth = depth;
			GUI.color = new Color(1, 1, 1, alpha);
			GUI.matrix = Matrix4x4.TRS(new Vector3((movingBounds.x + displacement.x) * resolutionTransform.x, (movingBounds.y + displacement.y) * resolutionTransform.y, 0),
				Quaternion.identity, resolutionTransform);
			Render();
		}
	}

	protected abstract void DrawGUI ();

	public virtual IEnumerator Enable (float time) {
		transitioning = true;
		yield return StartCoroutine(FadeIn(time));
		transitioning = false;
	}

	public virtual IEnumerator Disable (float time) {
		transitioning = true;
		yield return StartCoroutine(FadeOut(time));
		transitioning = false;
	}

	/// <summary>
	/// Shows the screen and raises it from transparent.
	/// </summary>
	public virtual IEnumerator FadeIn (float time) {
		displayed = true;
		Timer fadeTimer = new Timer(time);
		while (!fadeTimer.IsFinished()) {
			alpha = fadeTimer.Percent();
			yield return 0;
		}
		alpha = 1;
	}

	public virtual IEnumerator FadeOut (float time) {
		Timer fadeTimer = new Timer(time);
		while (!fadeTimer.IsFinished()) {
			alpha = 1 - fadeTimer.Percent();
			yield return 0;
		}
		alpha = 0;
		displayed = false;
	}

	/// <summary>
	/// Slides the screen from startPosition to endPosition with the same ease-out as MenuCloudsGUI.
	/// It shows while moving and stays displayed only if it ends overlapping bounds.
	/// </summary>
	public virtual IEnumerator Move (Rect bounds, Vector3 startPosition, Vector3 endPosition, float moveTime = 1) {
		Timer transitionTimer = new Timer(moveTime);
		displayed = true;
		transitioning = true;
		while (!transitionTimer.IsFinished()) {
			float translationAmount = Mathf.Sin(Mathf.PI*transitionTimer.Percent()/2);
			movingBounds.x = Mathf.Lerp(startPosition.x, endPosition.x, translationAmount);
			movingBounds.y = Mathf.Lerp(startPosition.y, endPosition.y, translationAmount);
			yield return 0;
		}
		movingBounds.x = endPosition.x;
		movingBounds.y = endPosition.y;
		displayed = bounds.Overlaps(new Rect(endPosition.x, endPosition.y, bounds.width, bounds.height));
		transitioning = false;
	}
}
