/*
 * Shows progress by shifting a horizontal sprite sheet's texture offset to one of numberOfFrames
 * frames: the first frame for zero, the last for complete, and the middle frames for anything in
 * between.
 */
using UnityEngine;

public class ProgressIndicator : MonoBehaviour {

	public int numberOfFrames = 16;
	public int currentFrame;

	private float xOffsetInterval;
	private Material spriteSheetMaterial;
	private float ratio;

	void Awake () {
		xOffsetInterval = 1.0f/numberOfFrames;
		spriteSheetMaterial = renderer.material;
		spriteSheetMaterial.SetTextureOffset("_MainTex", new Vector2(0,0));
	}

	void Update () {
		// Reset every frame so the sprite stays unrotated relative to its parent.
		transform.localRotation = Quaternion.identity;
	}

	public void DisplayProgress (float targetNum, float currentNum) {

		if (currentNum == 0) {
			currentFrame = 0;
		} else if (currentNum == targetNum) {
			//DISPLAY TOWERING CASTLE
			currentFrame = numberOfFrames-1;
		} else {
			ratio = currentNum / targetNum;
			// With 16 frames, 5 of 10 gives floor(0.5 * 15) = 7. The clamp keeps partial progress
			// off the first and last frames, so a ratio of 0.01 shows frame 1.
			currentFrame = Mathf.FloorToInt(ratio * (numberOfFrames - 1)); //-1 since there is more buildings than frames
			currentFrame = Mathf.Clamp(currentFrame, 1, numberOfFrames-2);
		}

		spriteSheetMaterial.SetTextureOffset("_MainTex", new Vector2(currentFrame * xOffsetInterval, 0));

	}

	/// <summary>
	/// Sets only currentFrame; the texture offset is applied in DisplayProgress.
	/// </summary>
	public void SetLastFrame () {
		currentFrame = numberOfFrames - 1;
	}
}
