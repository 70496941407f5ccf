using UnityEngine;

public class LeaveGame : MonoBehaviour {
		
		public Rect leaveGameRect;
		public KeyCode openAndCloseLeaveOptionKey = KeyCode.Backspace; 
		//^^ Use this value to set the key that the player will use to close or open the leave option.
		public float leaveXPercent;
		public float leaveYPercent;
		public float leaveWidthPercent;
		private float leaveImageScale;
		public Texture2D leaveImage;
		private bool leaveOptionOpen;
		private bool leaveGame;

	void Start () {
	
		// For example, 1920 * 0.25 / 480 = 1, and the height is scaled by it so the image keeps
		// its aspect ratio.
		leaveImageScale = (Screen.width * leaveWidthPercent) / leaveImage.width;
		
		//Make a sprite 
		leaveGameRect = new Rect(0,0, Screen.width * leaveWidthPercent, leaveImage.height * leaveImageScale);
		
		//Set the center of the leave game sprite.
		leaveGameRect.center = new Vector2(Screen.width * leaveXPercent, Screen.height * leaveYPercent);
	
	}
	
	void Update () {
	
			//Use this to open or close the leave option.
		if (Input.GetKeyDown(openAndCloseLeaveOptionKey)) {
			// Each press toggles the option.
			leaveOptionOpen = !leaveOptionOpen;
		
		}
		//If leaveGame is true, Use the custom message return to main menu to close the game and return to the menu. 
		if (leaveGame) {
			// RPCMode.All includes the sender, so every player loads scene 0. This needs a
			// NetworkView on this object.
			networkView.RPC("ReturnToMainMenu", RPCMode.All);
			leaveGame = false;
		}
	}
	
	void OnGUI () {
		
		//If the leave option is open, draw the leave game button, if the leave button is open, 
		//and the player clicks the button, the leaveGame bool will be true.
		if (leaveOptionOpen) {
			
			if (GUI.Button(leaveGameRect, leaveImage))
				leaveGame = true;
			
			
		
		}
	
	}

	[RPC]
	void ReturnToMainMenu () {
		// Loads scene index 0 of the build list.
		Application.LoadLevel(0);
	}
	}
