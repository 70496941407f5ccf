/*
 * Game-over menu with two gamepad-selectable buttons. Main Menu writes 0 to the "charselect"
 * PlayerPrefs key, then switches to MainMenu over 0.6 seconds. Quit Game runs the exit transition.
 */
using UnityEngine;

public class GameOverGUI : GamepadGUI {
	
	Rect charSelectRect;
	Rect mainmenuRect;
	Rect quitGameRect;
	
	void Start(){
		// This must match the selection indices passed to GamepadButton (0 and 1), since
		// moveSelection keeps selectedIndex below numberOfButtons.
		numberOfButtons = 2;
		charSelectRect = new Rect(screenCenter.x-300,screenCenter.y-300,600,200);
		mainmenuRect = new Rect(screenCenter.x-300,screenCenter.y-200,600,200);
		quitGameRect = new Rect(screenCenter.x-300,screenCenter.y,600,200);
	}
	
	public override void Render(){
		DrawGUI();
	}
	
	protected override void DrawGUI(){
		if (GamepadButton(mainmenuRect,"Main Menu",0))
			MainMenu();	

		if (GamepadButton(quitGameRect,"Quit Game",1))
			QuitGame();
	}
	
	void CharacterSelect(){
		PlayerPrefs.SetInt("charselect", 1);
		StartCoroutine(TransitionGUI.SwitchLevel("MainMenu",0.6f));
	}
	
	void MainMenu(){
		PlayerPrefs.SetInt("charselect", 0);        
		StartCoroutine(TransitionGUI.SwitchLevel("MainMenu",0.6f));
	}
	
	void QuitGame(){
		StartCoroutine(TransitionGUI.Exit(0.6f));
	}
}
