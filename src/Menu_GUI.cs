/*
 * Draws the title screen with the legacy immediate-mode GUI: a title image, Start, Instructions
 * and Credits buttons, a scrollable instructions panel and a credits panel. InitializeGUI computes
 * every rectangle from screen fractions and a 1440 by 900 reference scale. It runs once in Start,
 * or every frame while editRealTime is on. OnGUI only sets flags on clicks, and CheckInput in
 * Update acts on them by loading the start scene or opening and closing panels. Start also plays
 * looping menu music when both a clip and an AudioSource are present.
 */
using UnityEngine;

public class Menu_GUI : MonoBehaviour {
	
	public Texture2D titleText;
	private Rect titleRect;
	public float titleXPercent;
	public float titleYPercent;

	public float imageSizeAdj;
	
	
	public Texture2D instructionsText;
	private Rect instructionsRect;
	public float instructXPercent;
	public float instructYPercent;
	private bool instructButton = false;
	
	public Texture2D instructGuiImage;
	private float instructImageWidth;
	private float instructImageHeight;
	
	private bool instructionsOpen = false;
	private Rect instructionGuiRect;
	public float instructGuiXPercent;
	public float instructGuiYPercent;
	public float instructGuiWidthPercent;
	public float instructGuiHeightPercent;
	
	private Vector2 scrollVector;
	
	public Texture2D closeInstructImage;
	private Rect closeInstructRect;
	public float closeInstructSizePercent;
	private bool closeInstruct = false;
	
	private float guiLayoutWidthModifier = 0.96f;
	
	private float closeInstructXPercent = 0.95f;
	private float closeInstructYPercent = 0.1f;
	
	public Texture2D startText;
	private Rect startRect;
	public float startXPercent;
	public float startYPercent;
	public string startSceneDest;
	private bool startButton = false;
	
	public Texture2D creditsText;
	private Rect creditsRect;
	public float creditsXPercent;
	public float creditsYPercent;
	private bool creditsButton = false;
	
	private bool creditsOpen = false;
	private Credits credits;
	
	public AudioClip menuMusic;
	public AudioSource audioPlayer;
	
	public bool editRealTime = false;
	
	private float screenSizeAdjX = Screen.width/1440.0f;
	private float screenSizeAdjY = Screen.height/900.0f;
	
	// Use this for initialization
	void Start () {
		
		InitializeGUI();
		InitializeAudio();
	}
	
	// Update is called once per frame
	void Update () {
	if(editRealTime == true)
	{
		InitializeGUI();	//allows you to edit gui elements in real time to see what it'll look like
	}
	
	CheckInput();
	}
	
	void OnGUI()
	{
		{
			GUI.DrawTexture(titleRect, titleText);
			if(GUI.Button(startRect, startText))
				startButton = true;
			if(GUI.Button(instructionsRect, instructionsText))
				instructButton = true;
			if(GUI.Button(creditsRect, creditsText))
				creditsButton = true;
			
			if(instructionsOpen == true)
			{
				RenderInstructions();
			}
			if(creditsOpen == true)
			{
				// A true return from RenderCredits closes the panel. The credits object is created
				// in InitializeGUI, which must have run first.
				if(credits.RenderCredits() == true)	{
					creditsOpen = false;
				}
			}
		}
	}
	
	void CheckInput()
	{
		// The else-if chain handles one action per frame, and Start takes priority over the rest.
		// Each flag is set by a click in OnGUI and cleared once handled.
		if(startButton == true)
		{
		Application.LoadLevel(startSceneDest);
			startButton = false;
		}
		else if(instructButton == true)
		{
			instructionsOpen = true;
			instructButton = false;
		}
		else if(closeInstruct == true)
		{
			instructionsOpen = false;
			closeInstruct = false;
		}
		else if(creditsButton == true)
		{
			creditsOpen = true;
			credits.Reset();
			creditsButton = false;
		}
	}
	
	
	void RenderInstructions()
	{
		// The close button's area is nested inside the instructions area, so closeInstructRect is
		// in panel-local coordinates. The two EndArea calls below close the inner area first, then
		// the outer one.
		GUILayout.BeginArea(instructionGuiRect);
		// Only the vertical scrollbar is forced on, and the empty GUIStyle gives the scroll view
		// no background.
		scrollVector = GUILayout.BeginScrollView(scrollVector, false, true, new GUIStyle(), GUI.skin.verticalScrollbar);
		
		GUILayout.Box(instructGuiImage, GUILayout.Width(instructionGuiRect.width * guiLayoutWidthModifier), GUILayout.Height(instructImageHeight));
		GUILayout.EndScrollView();
		
		GUILayout.BeginArea(closeInstructRect);
		if(GUILayout.Button(closeInstructImage, GUILayout.Width(closeInstructRect.width), GUILayout.Height(closeInstructRect.height)))
			closeInstruct = true;
		GUILayout.EndArea();
		GUILayout.EndArea();
	}
		

	void InitializeGUI()
	{
		screenSizeAdjX = Screen.width/1440.0f;
		screenSizeAdjY = Screen.height/900.0f;
		
		titleRect = new Rect(0, 0, titleText.width * imageSizeAdj * screenSizeAdjX, titleText.height * imageSizeAdj * screenSizeAdjY);
		titleRect.center = new Vector2(Screen.width * titleXPercent, Screen.height * titleYPercent);
		
		instructionsRect = new Rect(0, 0, instructionsText.width * imageSizeAdj * screenSizeAdjX, instructionsText.height * imageSizeAdj * screenSizeAdjY);
		instructionsRect.center = new Vector2(Screen.width * instructXPercent, Screen.height * instructYPercent);
		
		// Start and Credits get an extra 0.8 width factor on top of the shared image scale.
		startRect = new Rect(0, 0, startText.width * imageSizeAdj * screenSizeAdjX * 0.8f, startText.height * imageSizeAdj * screenSizeAdjY);
		startRect.center = new Vector2(Screen.width * startXPercent, Screen.height * startYPercent);
		
		if(creditsOpen == false)	//a live edit keeps an open panel's state
			credits = new Credits();
		creditsRect = new Rect(0, 0, creditsText.width * imageSizeAdj * screenSizeAdjX * 0.8f, creditsText.height * imageSizeAdj * screenSizeAdjY);
		creditsRect.center = new Vector2(Screen.width * creditsXPercent, Screen.height * creditsYPercent);
		
		
		//instruction gui
		instructionGuiRect = new Rect(0, 0, Screen.width * instructGuiWidthPercent, Screen.height * instructGuiHeightPercent);
		instructionGuiRect.center = new Vector2(Screen.width * instructGuiXPercent, Screen.height * instructGuiYPercent);
		
		instructImageWidth = instructionGuiRect.width * guiLayoutWidthModifier;
		// Scales the image to the usable area width while keeping its aspect ratio, then doubles
		// the height. For example, a 1000-wide area gives 960, so a 480 by 600 image becomes 1200
		// tall, then 2400.
		instructImageHeight = ((instructImageWidth / instructGuiImage.width) * instructGuiImage.height) * 2.0f;
		
		// The scroll position resets only while the panel is closed, so a live edit does not jump
		// an open panel back to the top.
		if(instructionsOpen == false)
			scrollVector = new Vector2(0, 0f);
		
		// The close button is square, with its side equal to the Instructions button's width times
		// closeInstructSizePercent.
		closeInstructRect = new Rect(0, 0, instructionsRect.width * closeInstructSizePercent, instructionsRect.width * closeInstructSizePercent);
		// Centers it at 95% of the panel width and 10% of the panel height, shifted left and up by
		// half its side. Both offsets use the width, which equals the height.
		closeInstructRect.center = new Vector2((instructionGuiRect.width * closeInstructXPercent) - (closeInstructRect.width/2.0f), (instructionGuiRect.height * closeInstructYPercent) - (closeInstructRect.width/2.0f));
	
	}
	
	void InitializeAudio()
	{
		audioPlayer = GetComponent<AudioSource>();
		// A missing clip or AudioSource only logs, and the menu works without music.
		if(menuMusic != null && audioPlayer != null)
		{
			audioPlayer.clip = menuMusic;
			audioPlayer.loop = true;
			audioPlayer.Play();	
		}
		else{
			Debug.Log("Main menu audio initialization failed. AudioClip or AudioSource not found.");
		}
		
	}
	
	
	
}
