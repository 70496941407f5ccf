/*
 * Fills the target screen area, less 15 units at the bottom, with mid-grey from a one-pixel
 * texture.
 */
using UnityEngine;
using System.Collections;

public class MainBackgroundColorGUI : GUIScreen {

	private Texture2D background;
	private Rect backgroundRect;
	void Start () {
		background = new Texture2D(1,1);
		background.SetPixel(0,0, new Color(0.4f,0.4f, 0.4f));
		background.Apply();
		backgroundRect = new Rect(0, 0, GUIScreen.targetWidth, GUIScreen.targetHeight - 15);
	}
	
	/// <summary>
	/// Marks the screen displayed at once and ignores time, so there is no fade.
	/// </summary>
	public override IEnumerator Enable(float time) {
		displayed = true;
		yield return 0;
	}
	
	public override void Render () {
		DrawGUI();
	}

	protected override void DrawGUI () {
		GUI.DrawTexture(backgroundRect, background);
	}
	
}
