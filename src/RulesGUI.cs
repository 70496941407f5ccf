/*
 * Shows the rules image full screen with one Back button. Back waits for this screen's 0.3-second
 * disable, then enables the main menu and the title together.
 */
using UnityEngine;
using System.Collections;

public class RulesGUI : GamepadGUI {

	public Texture2D rulesTexture;
	private Rect backRect, rulesRect;

	void Start () {
		numberOfButtons = 1;
		backRect = new Rect (GUIScreen.targetWidth - 200, GUIScreen.targetHeight - 120, 150, 100);
		rulesRect = new Rect (0, 0, GUIScreen.targetWidth, GUIScreen.targetHeight);
		// Depth is set to an absolute value here, not adjusted relative to the inherited one.
		depth = 0;
	}
	
	public override void Render () {
		DrawGUI();
	}
	
	protected override void DrawGUI () {
		GUI.DrawTexture(rulesRect, rulesTexture);
		
		if (GamepadButton(backRect, "Back", 0)) {
			StartCoroutine(Back ());
		}

	}
	
	IEnumerator Back () {
		yield return StartCoroutine (Disable(0.3f));
		StartCoroutine (gameObject.GetComponent<MainMenuGUI>().Enable(0.3f));
		StartCoroutine (gameObject.GetComponent<TitleGUI>().Enable (0.3f));
	}
}
