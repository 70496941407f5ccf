/*
 * Shows a full-screen black panel with a text field for the host address, and on Confirm or Return
 * asks NetworkInit to connect as a client. Once an attempt starts, each repaint adds frame time to
 * a timer. If the server confirms, the character select screen is enabled with this address and
 * this screen is disabled. Otherwise a message is logged after five seconds. Back, by button or
 * mapped input, slides this screen up and the network choice screen in.
 */
using UnityEngine;
using System.Collections;

public class InputIPGUI : GamepadGUI {

	private Texture2D background;
	private Rect ipinputRect, iplabelRect, confirmRect, backRect, backgroundRect;
	private string hostIP = string.Empty;
	private bool enterKey = false;
	private NetworkInit networkInit;
	private float timer;

	private bool connectionAttempted = false;

	void Start () {
		// The last address is restored from the PlayerPrefs key "hostip", or left empty if the key
		// is absent.
		hostIP = PlayerPrefs.GetString("hostip", string.Empty);
		depth -= 10;
		background = new Texture2D(1, 1);
		background.SetPixel(0,0, Color.black);
		background.Apply();
		iplabelRect = new Rect(GUIScreen.screenCenter.x-600, GUIScreen.screenCenter.y-100, 300, 200);
		ipinputRect = new Rect (GUIScreen.screenCenter.x-280, GUIScreen.screenCenter.y-50, 500, 100);
		confirmRect = new Rect(GUIScreen.screenCenter.x+290, GUIScreen.screenCenter.y-100, 300, 200);
		backgroundRect = new Rect(0, 0, GUIScreen.targetWidth, GUIScreen.targetHeight);
		backRect = new Rect(GUIScreen.targetWidth - 240, GUIScreen.targetHeight - 175, 200, 150);

		// Two buttons, matching the indices 0 (Confirm) and 1 (Back) passed to GamepadButton
		// below.
		numberOfButtons = 2;

		networkInit = GlobalData.Get (GlobalData.Tags.NetworkInit).GetComponent <NetworkInit> ();
	}
	
	public override void Render () {
		DrawGUI();
	}

	protected override void DrawGUI () {

		GUI.DrawTexture(backgroundRect, background);

		if (Event.current != null) {
			// Recomputed on every GUI event, so it is true only during the key event for Return.
			enterKey = (Event.current.isKey && Event.current.keyCode == KeyCode.Return);
		}
		GUI.Label(iplabelRect, "Host IP: ");
		GUI.SetNextControlName("ipinput");
		hostIP = GUI.TextField (ipinputRect, hostIP);
		// Focusing on every call keeps typed characters going into the address field.
		GUI.FocusControl("ipinput");

		//Wait until it's confirmed that you've connected before going to character select
		if (GamepadButton(confirmRect, "Confirm", 0) || enterKey) {
			// The flag stops repeated presses from starting a second connect while one is pending.
			if (!connectionAttempted) {
				networkInit.connectClient(hostIP.Trim());
				connectionAttempted = true;
				timer = 0.0f;
			}
		}


		if (connectionAttempted) {
			// Counted once a frame, on the repaint.
			if (Event.current.type == EventType.Repaint)
				timer += Time.deltaTime;

			// Gives up after 5 seconds. Either way the attempt ends and the flag is cleared, so a
			// failed one can be tried again.
			if (timer >= 5.0f || networkInit.ConnectionConfirmedByServer()) {

				// The confirmation is checked again because the timeout also reaches this block.
				if (networkInit.ConnectionConfirmedByServer()) {
					//Enter the ip in the right place
					gameObject.GetComponent<CharacterSelectGUI>().isServer = false;
					gameObject.GetComponent<CharacterSelectGUI>().hostIP = hostIP;
					StartCoroutine (gameObject.GetComponent<CharacterSelectGUI>().Enable (1f));
					StartCoroutine(Disable(0.3f));
				} else {
					Debug.Log("Could Not Connect to Server");
				}
				connectionAttempted = false;
			}
		}

		if (GamepadButton(backRect, "Back", 1)) {
			StartCoroutine(Back());
		}

		// A second route to Back, through the mapped "back" input, using zero-size rects.
		if (GamepadMappedButton(new Rect(0,0,0,0), background, "back", -1, new Rect(0,0,0,0), false)) {
			StartCoroutine(Back());
		}
	}

	IEnumerator Back () {

		//move title frame
		StartCoroutine(gameObject.GetComponent<ChooseNetworkGUI>().Move(GUIScreen.ScreenBounds, new Vector3(0,-GUIScreen.targetHeight,0), Vector3.zero, 0.7f));
		yield return StartCoroutine (Move (GUIScreen.ScreenBounds, Vector3.zero, new Vector3(0,GUIScreen.targetHeight,0), 0.7f));

		// Runs only after this screen's slide has finished, so the highlight starts on Confirm the
		// next time it is shown.
		selectedIndex = 0;
	}
}
