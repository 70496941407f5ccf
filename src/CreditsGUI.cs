using System.Collections;
using UnityEngine;

/// <summary>
/// Credits screen. It returns to the title and main menu when the credits finish or when Back is
/// pressed.
/// </summary>
public class CreditsGUI : GamepadGUI {

	#region Private Variables

	private Rect labelRect, creditsRect, backRect;
	private GUIStyle labelStyle;
	CreditsText credits;

	#endregion

	#region Unity Methods

	void Start () 
	{
		numberOfButtons = 1;
		depth -= 10;

		labelRect = new Rect(GUIScreen.screenCenter.x - 650, GUIScreen.targetHeight - 300, 400, 300);

		// Copies the skin style so that the larger font does not change the shared "ButtonNormal"
		// style.
		labelStyle = new GUIStyle(skin.GetStyle("ButtonNormal"));
		labelStyle.fontSize = 150;

		backRect = new Rect (GUIScreen.screenCenter.x + 250, GUIScreen.targetHeight - 300, 400, 300);
	}

	public override IEnumerator Enable (float time = 0.3f)
	{
		StartCoroutine(base.Enable(time));		

		// A new CreditsText is added on each Enable and destroyed in BackToMainMenu.
		credits = gameObject.AddComponent<CreditsText>();
		CreditsText shown = credits;
		credits.skin = skin;
		credits.totalTime = 15f;

		yield return StartCoroutine(credits.Enable(0.3f));

		while(credits.arePlaying)
		{
			yield return 0;
		}

		// Skips the automatic return if Back already left the screen while the credits played,
		// or if these credits were replaced by a later Enable.
		if (displayed && credits == shown)
		{
			StartCoroutine(BackToMainMenu());
		}
	}

	public override void Render()
	{
		DrawGUI();
	}

	#endregion

	#region Protected Methods

	protected override void DrawGUI ()
	{
		GUI.Label(labelRect, "Credits", labelStyle);

		if (GamepadButton(backRect, "Back", 0)) 
		{
			StartCoroutine(BackToMainMenu());
		}

		if (GamepadMappedButton(new Rect(0,0,0,0), null, "back", -1, new Rect(0,0,0,0), false) )
		{
			StartCoroutine(BackToMainMenu());
		}
	}

	IEnumerator BackToMainMenu()
	{
		StartCoroutine(credits.Disable(0.3f));
		yield return StartCoroutine(Disable(0.3f));

		// Destroyed only after this screen's fade-out has finished.
		Destroy(credits);

		StartCoroutine(gameObject.GetComponent<TitleGUI>().Enable(0.3f));
		StartCoroutine(gameObject.GetComponent<MainMenuGUI>().Enable(0.3f));
	}

	#endregion
}
