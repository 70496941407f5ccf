/*
 * Draws a large cloud texture that rotates slowly around a fixed pivot, scaled uniformly to fit
 * the screen. Update advances the angle each frame. OnGUI builds a GUI matrix from the Move
 * offset, the pivot, the angle and the scale.
 */
using UnityEngine;
using System.Collections;

public class MenuCloudsGUI : MonoBehaviour {
	
	public Texture2D clouds;
	private Rect cloudRect;
	private Rect side1, side2;
	private Vector2 centerPoint;
	private float angle;
	private Vector3 resolutionTransform;
	private float speed = -8f;
	private Rect movingBounds;
	private bool moving;
	private float displacementX;
	private float displacementY;
	
	public bool displayed;

	void Start () {
		// The smaller of the width and height ratios is used, so the whole target area fits on
		// screen.
		float transformAmt = Screen.width / GUIScreen.targetWidth;
		if (transformAmt > Screen.height / GUIScreen.targetHeight) {
			transformAmt = Screen.height / GUIScreen.targetHeight;
		}

		resolutionTransform = new Vector3(transformAmt, transformAmt, 1);
		// Half the unscaled leftover space on each axis, which centres the target area on the
		// screen.
		displacementX = (Screen.width/transformAmt - GUIScreen.targetWidth)/2;
		displacementY = (Screen.height/transformAmt - GUIScreen.targetHeight)/2;
		cloudRect = new Rect(-1195, -1184, 2300, 2300);
		// The pivot is a point in target coordinates, shifted by the centring and scaled to
		// pixels. The cloud rect is drawn around it, so the texture turns about a point inside
		// itself.
		centerPoint = new Vector2((1155 + displacementX) * resolutionTransform.x, (234 + displacementY) * resolutionTransform.y);
	}
	
	void OnGUI () {

		if (displayed) {
			GUI.depth = 99;
			GUI.matrix = Matrix4x4.TRS(new Vector3(movingBounds.x + centerPoint.x, movingBounds.y + centerPoint.y, 0), 
				Quaternion.Euler(new Vector3(0,0, angle)), resolutionTransform);
			
			GUI.DrawTexture(cloudRect, clouds);
		}
	}
	
	void Update () {
		// The angle, in degrees about z, drops by 8 every second.
		angle += speed * Time.deltaTime;
	}

	public IEnumerator Move (Rect bounds, Vector3 startPosition, Vector3 endPosition, float moveTime = 1) {
		Timer transitionTimer = new Timer(moveTime);
		moving = true;
		while (!transitionTimer.IsFinished()) {
			
			// A sine ease-out: motion is fast at first and slows to a stop, and at half the time
			// it has covered about 0.71 of the distance.
			float translationAmount = Mathf.Sin(Mathf.PI*transitionTimer.Percent()/2);
			
			movingBounds.x = Mathf.Lerp(startPosition.x, endPosition.x, translationAmount);
			movingBounds.y = Mathf.Lerp(startPosition.y, endPosition.y, translationAmount);
			
			yield return 0;
		}
		
		// Snaps exactly to the end, since the last frame can stop short of it.
		movingBounds.Set(endPosition.x, endPosition.y, movingBounds.width, movingBounds.height);
		moving = false;
	}
}
