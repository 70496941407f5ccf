/*
 * Shows the black role menu: host as investigators, join as the monster, or go back. Choosing host
 * sets CharacterSelectGUI to server mode, creates the server and swaps screens; choosing client
 * slides InputIPGUI up into view. Start resets NetworkInit's connection status first.
 */
using UnityEngine;
using System.Collections;

public class ChooseNetworkGUI : GamepadGUI {

	#region Private Variable

	private Texture2D background;

	private Rect button1Rect, button2Rect, button3Rect, backgroundRect;

	private NetworkInit networkInit;

	#endregion

	#region Unity Methods

	void Start () {

		depth -= 10;

		// A 1x1 black pixel stretched across the whole screen as the menu backdrop.
		background = new Texture2D(1,1);
		background.SetPixel(0, 0, Color.black);
		background.Apply();

		backgroundRect = new Rect(0,0, GUIScreen.targetWidth, GUIScreen.targetHeight);

		button1Rect = new Rect(GUIScreen.screenCenter.x - 500, GUIScreen.screenCenter.y - 165, 1000, 150);
		button2Rect = new Rect(GUIScreen.screenCenter.x - 500, GUIScreen.screenCenter.y + 15, 1000, 150);
		button3Rect = new Rect(GUIScreen.targetWidth - 240, GUIScreen.targetHeight - 175, 200, 150);

		// Three buttons, matching the indexes 0, 1 and 2 passed to GamepadButton below.
		numberOfButtons = 3;

		networkInit = GlobalData.Get(GlobalData.Tags.NetworkInit).GetComponent<NetworkInit>();

		networkInit.ResetConnectionStatus();
	}

	public override void Render()
	{
		DrawGUI();
	}

	#endregion

	#region Protected Method

	protected override void DrawGUI () {

		GUI.DrawTexture(backgroundRect, background);

		if (GamepadButton(button1Rect, "Server (Investigators)", 0)) {

			// isServer has to be set before Enable runs, since Enable picks the backdrop and
			// message from it.
			gameObject.GetComponent<CharacterSelectGUI>().isServer = true;
			networkInit.createServer();

			StartCoroutine(gameObject.GetComponent<CharacterSelectGUI>().Enable(1f));
			StartCoroutine(Disable(0.3f));

		}

		if (GamepadButton(button2Rect, "Client (Monster)", 1)) {

			gameObject.GetComponent<CharacterSelectGUI>().isServer = false;

			// Both moves run together over 0.7 s: InputIPGUI slides from one screen height below
			// into place while this menu slides up out of view.
			StartCoroutine(gameObject.GetComponent<InputIPGUI>().Move(GUIScreen.ScreenBounds, new Vector3(0, GUIScreen.targetHeight, 0), Vector3.zero, 0.7f));
			StartCoroutine(Move(GUIScreen.ScreenBounds, Vector3.zero, new Vector3(0, -GUIScreen.targetHeight, 0), 0.7f));
		}

		if (GamepadButton(button3Rect, "Back", 2))
		{
			StartCoroutine(Back());
		}

		// Mapped "back" input with slot -1, giving the pad the same exit as the Back button.
		if (GamepadMappedButton( new Rect(0,0,0,0), background, "back", -1, new Rect(0,0,0,0), false)) {
			StartCoroutine(Back());
		}
	}

	IEnumerator Back()
	{
		yield return StartCoroutine(gameObject.GetComponent<MainMenuGUI>().StartBack());

		// Resets the highlighted button to the first entry once the main menu has taken over.
		selectedIndex = 0;
	}

	#endregion
}
