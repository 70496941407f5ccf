/*
 * Draws the message string as a label across the whole target screen, with depth lowered by 3 from
 * its inherited value.
 */
using UnityEngine;

public class MessageGUI : GUIScreen {
	
	public string message;
	public Rect messageRect = new Rect(0,0, GUIScreen.targetWidth, GUIScreen.targetHeight);
	
	void Start () {
		depth-=3;
	}
	
	public override void Render () {
		DrawGUI();
	}

	
	protected override void DrawGUI () {
		GUI.Label(messageRect, message);
	}
}
