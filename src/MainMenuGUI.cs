/*
 * Lays out the Enter, Rules, Credits and Exit buttons and routes each to a transition. Rules and
 * Credits disable this menu and the title, then enable their own screen. Enter moves the menu,
 * backgrounds, clouds and title from zero offset to an offset of minus one target height over 0.7
 * seconds. Meanwhile ChooseNetworkGUI moves from an offset of targetHeight - 2 to zero. StartBack
 * plays the same moves in reverse. Backslash loads a named lobby scene directly.
 */
using UnityEngine;
using System.Collections;

public class MainMenuGUI : GamepadGUI {

	private Rect startGameRect;
	private Rect rulesRect;
	private Rect creditsRect;
	private Rect exitGameRect;

	private float buttonHeight = 120f;
	private float buttonWidth = 300f;
	


	void Start () {
		depth-=3;
	
		// The three main buttons sit side by side, each buttonWidth further right and 80 above the
		// bottom edge: with a width of 300 they start at centre - 200, centre + 100 and centre +
		// 400.
		startGameRect = new Rect (GUIScreen.screenCenter.x - 200f,  GUIScreen.ScreenBounds.height - buttonHeight - 80, buttonWidth, buttonHeight);
		rulesRect = new Rect (GUIScreen.screenCenter.x - 200f + buttonWidth, GUIScreen.ScreenBounds.height - buttonHeight - 80, buttonWidth, buttonHeight);
		creditsRect = new Rect (GUIScreen.screenCenter.x - 200f + 2*buttonWidth,GUIScreen.ScreenBounds.height - buttonHeight - 80, buttonWidth, buttonHeight);
		exitGameRect = new Rect (GUIScreen.targetWidth - 365, 40, 150, 100);
		// Four buttons, matching the indices 0 to 3 passed to GamepadButton.
		numberOfButtons = 4;
		
	}
	
	public override void Render () {
		DrawGUI();
	}

	protected override void DrawGUI () {

		if (GamepadButton(startGameRect, "Enter", 0)) {
			StartCoroutine(StartGame());
		}
		
		if (GamepadButton(rulesRect, "Rules", 1)) {
			StartCoroutine (HelpGuide());
		}
		if (GamepadButton(creditsRect, "Credits", 2)) {
			StartCoroutine (Credits ());
		}
		if (GamepadButton(exitGameRect, "Exit", 3)) {
			StartCoroutine(TransitionGUI.Exit (0.6f));
		}

		if (Input.GetKeyDown(KeyCode.Backslash))
		{ 
			Application.LoadLevel("LobbyForNetworkedGenerationTesting"); 
			 
		}
	}
	
	IEnumerator HelpGuide () {
		StartCoroutine (gameObject.GetComponent <TitleGUI>().Disable(0.3f));
		// This menu's 0.3-second disable is awaited while the title disables alongside it, and
		// only then is the rules screen enabled.
		yield return StartCoroutine(Disable(0.3f));
		StartCoroutine (gameObject.GetComponent <RulesGUI>().Enable(0.3f));
	}

	IEnumerator Credits () {
		StartCoroutine (gameObject.GetComponent <TitleGUI>().Disable(0.3f));
		yield return StartCoroutine(Disable(0.3f));
		StartCoroutine (gameObject.GetComponent <CreditsGUI>().Enable(0.3f));
	}
	
	IEnumerator StartGame () {
		
		Vector3 endPos = new Vector3 (0, -GUIScreen.targetHeight, 1f);
		float time = 0.7f;
		
		StartCoroutine (Move (GUIScreen.ScreenBounds, Vector3.zero, endPos, time));
		
		StartCoroutine (gameObject.GetComponent <MainBackgroundGUI>().Move(GUIScreen.ScreenBounds, Vector3.zero, endPos, time ));
			
		// The clouds use Screen.height because MenuCloudsGUI adds its offset straight into a GUI
		// matrix translation measured in screen pixels.
		StartCoroutine(gameObject.GetComponent <MenuCloudsGUI>().Move(GUIScreen.ScreenBounds, Vector3.zero, new Vector3(0, - Screen.height, 0), time ));
	
		StartCoroutine (gameObject.GetComponent <TitleGUI>().Move(GUIScreen.ScreenBounds, Vector3.zero, endPos, time));

		StartCoroutine (gameObject.GetComponent <MainBackgroundColorGUI>().Move(GUIScreen.ScreenBounds, Vector3.zero, endPos, time));

		// All the moves last the same 0.7 seconds, so waiting on the last one waits on the whole
		// transition.
		yield return StartCoroutine (gameObject.GetComponent <ChooseNetworkGUI>().Move(GUIScreen.ScreenBounds, new Vector3 (0, GUIScreen.targetHeight - 2, 0), Vector3.zero, time));
	}

	public IEnumerator StartBack () {
		Vector3 endPos = new Vector3 (0, -GUIScreen.targetHeight, 1f);
		float time = 0.7f;
		
		StartCoroutine (Move (GUIScreen.ScreenBounds, endPos, Vector3.zero, time));
		
		StartCoroutine (gameObject.GetComponent <MainBackgroundGUI>().Move(GUIScreen.ScreenBounds, endPos, Vector3.zero, time ));
		
		// Set again so the clouds draw even if the normal Enable path in MainBackgroundGUI never
		// marked them displayed.
		gameObject.GetComponent <MenuCloudsGUI>().displayed = true;
		StartCoroutine(gameObject.GetComponent <MenuCloudsGUI>().Move(GUIScreen.ScreenBounds, new Vector3(0, - Screen.height, 0), Vector3.zero, time ));
		
		StartCoroutine (gameObject.GetComponent <TitleGUI>().Move(GUIScreen.ScreenBounds, endPos, Vector3.zero, time));
		
		StartCoroutine (gameObject.GetComponent <MainBackgroundColorGUI>().Move(GUIScreen.ScreenBounds, endPos, Vector3.zero, time));
		
		yield return StartCoroutine (gameObject.GetComponent <ChooseNetworkGUI>().Move(GUIScreen.ScreenBounds,Vector3.zero, new Vector3 (0, GUIScreen.targetHeight - 2, 0), time));
	}
}
