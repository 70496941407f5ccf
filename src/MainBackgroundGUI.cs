/*
 * Draws the menu backdrop: the moon, then the manor, in a centred frame with black bars 153 units
 * wide on each side. Enable also decides which menu opens. The PlayerPrefs flag "charselect", read
 * in Awake, sends the player straight to character select, taking the server or client role from
 * "server". Otherwise the clouds, grey fill, main menu and title appear in sequence.
 */
using UnityEngine;
using System.Collections;

public class MainBackgroundGUI : GUIScreen {

	
	public Texture2D manor;
	public Texture2D moon;
	private Texture2D sides;
	private Rect frame;
	private Rect side1, side2;
	private int margin = 153;

	public static bool toCharSelect = false;

	protected override void Awake () {
		if (PlayerPrefs.GetInt("charselect", 0) == 1) {
			toCharSelect = true;
		} else {
			toCharSelect = false;
		}
		base.Awake();
	}

	void Start () {
		depth-=2;
		frame = new Rect(margin,0, GUIScreen.targetWidth - 2*margin, GUIScreen.targetHeight);
		sides = new Texture2D(1,1);
		sides.SetPixel(0,0, Color.black);
		sides.Apply();
		side1 = new Rect(0,0,margin, GUIScreen.targetHeight);
		side2 = new Rect(GUIScreen.targetWidth - margin, 0,margin, GUIScreen.targetHeight);
	}
	
	public override IEnumerator Enable(float time = 0.3f) {
		if (!toCharSelect) {
			gameObject.GetComponent <MenuCloudsGUI>().displayed = true;
			displayed = true;
			yield return StartCoroutine (gameObject.GetComponent <MainBackgroundColorGUI>().Enable(1f));
			// Pauses two seconds after the grey fill, then starts the main menu and waits on the
			// title.
			yield return new WaitForSeconds (2.0f);
			StartCoroutine ( gameObject.GetComponent <MainMenuGUI>().Enable(1f));
			yield return StartCoroutine (gameObject.GetComponent <TitleGUI>().Enable(1f));
		} else {
			CharacterSelectGUI characterSelect = gameObject.GetComponent <CharacterSelectGUI>();
			// If "server" is missing it reads -1, and isServer is left as it was.
			if (PlayerPrefs.GetInt("server", -1) == 1) {
				characterSelect.isServer = true;
			} else if (PlayerPrefs.GetInt("server", -1) == 0) {
				characterSelect.isServer = false;
			}
			yield return StartCoroutine (characterSelect.Enable (1));
			// Cleared afterwards, so later Enable calls take the normal menu path.
			toCharSelect = false;
		}
	}
	
	public override void Render () {
		DrawGUI();
	}

	protected override void DrawGUI () {
		GUI.DrawTexture(frame, moon);
		GUI.DrawTexture(frame, manor);
		GUI.DrawTexture(side1, sides);
		GUI.DrawTexture(side2, sides);
	}
	
}
