/*
 * Draws the title texture in the same centred frame MainBackgroundGUI uses, with a margin of 153
 * on each side.
 */
using UnityEngine;

public class TitleGUI : GUIScreen {

	public Texture2D title;
	private Rect titleRect;
	int margin = 153;

	void Start () {
		depth-=2;
		titleRect = new Rect(margin,0, GUIScreen.targetWidth - 2*margin, GUIScreen.targetHeight);
	}

	public override void Render () {
		DrawGUI();
	}

	protected override void DrawGUI () {
		GUI.DrawTexture(titleRect, title);
	}
}
