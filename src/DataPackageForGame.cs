/*
 * Keeps one object alive across scene loads that remembers whether this peer started the game as
 * server or client, drives networked level loading through RPCs, and draws a loading screen.
 * LoadLevel stores the level name, switches on the loading camera, starts a one-second fade and
 * begins an asynchronous load. OnLevelWasLoaded then destroys the object for scenes 0, 1 and 3.
 * For any other scene in a started game, a client relays LoadLevel to its peers and a server
 * broadcasts ActivateStateManager. EndLoading clears the loading state on every peer. Start must
 * run before OnGUI draws the loading screen, because LoadingDisplayInit builds the gear array the
 * animation indexes.
 */
using UnityEngine;
using System;
using System.Collections;

public class DataPackageForGame : MonoBehaviour 
{
	public MainMenu menuReference;
	public string playerIpAddress;
	public bool startedGameAsServer;
	public bool startedGameAsClient;
	public bool gameStarted;
	private string mainLevelName;

	private bool loading;
	public Camera loadingCamera;
	public Texture blackImg;

	public Texture loadText;
	public Texture loadGear1;
	public Texture loadGear2;
	public Texture currentGearImg;
	private Texture[] gearImages;
	public float gearSwitchTime = 0.3f;
	
	private Rect gearRect;
	private Rect textRect;
	private float currentTime;
	private bool showingSecondGear;

	public Texture[] loadingInstructions; 
	private int instructionIndex;

	public bool watchGeneration;
	
	private Color guiColor = Color.white;
	private bool isfading;
	
	void Start()
	{
		//need this to keep resource references if we want
		DontDestroyOnLoad(gameObject);

		// Making the camera a child of this persistent object lets it survive scene loads along
		// with it.
		loadingCamera.gameObject.transform.parent = transform;
		// Removing the listener keeps the loading camera from adding a second audio listener to a
		// scene that already has one.
		Destroy (loadingCamera.gameObject.GetComponent<AudioListener>());
		LoadingDisplayInit ();
	}

	void OnGUI()
	{
		if(isfading)
		{
			GUI.DrawTexture(new Rect(0,0,Screen.width, Screen.height), blackImg, ScaleMode.StretchToFill);
		}
		//if we are loading and showing the screen, use terrifying loading screen
		if(loading && !watchGeneration)
		{
			// guiColor is ramped by FadeIn, so the loading overlay fades in while the level loads.
			GUI.color = guiColor;
			GUI.DrawTexture(new Rect(0,0,Screen.width, Screen.height), blackImg, ScaleMode.StretchToFill);
			// The server always shows instruction 0. A client shows 1, or 2 to 5 when the monster
			// prefab has one of the listed names, so loadingInstructions needs six entries to
			// cover every case.
			if(Network.isServer)
			{
				instructionIndex = 0;
			}
			else
			{
				string monsterName = GlobalData.GetMonsterPrefab().name;
				instructionIndex = 1;
				switch(monsterName)
				{
					case "Monster_New" :
					instructionIndex = 2;
					break;
					case "Banshee" :
					instructionIndex = 3;
					break;
					case "Dracula" :
					instructionIndex = 4;
					break;
					case "Changeling" :
					instructionIndex = 5;
					break;
				}
			}

			GUI.DrawTexture(gearRect, currentGearImg);
			GUI.DrawTexture(textRect, loadingInstructions[instructionIndex], ScaleMode.ScaleToFit);
			
			// Counted once a frame, on the repaint.
			if(Event.current.type == EventType.Repaint)
				currentTime += Time.deltaTime;
			// At 60 frames per second with the default 0.3 s, the gear image swaps about every 18
			// repaints; Convert.ToInt32 turns the flag into index 0 or 1 of gearImages.
			if(currentTime > gearSwitchTime)
			{
				currentTime = 0;
				showingSecondGear = !showingSecondGear;
				currentGearImg = gearImages[Convert.ToInt32(showingSecondGear)];
			}
		}
	}
	
	/// <summary>
	/// AllBuffered sets gameStarted on every peer, and the buffered call also reaches peers that
	/// connect later.
	/// </summary>
	public void GameStartedAsServer()
	{
		startedGameAsServer = true;
		startedGameAsClient = false;
		networkView.RPC("GameStartedInternal", RPCMode.AllBuffered);
	}
	
	public void GameStartedAsClient()
	{
		startedGameAsServer = false;
		startedGameAsClient = true;
		networkView.RPC("GameStartedInternal", RPCMode.AllBuffered);
	}
	
	[RPC]
	private void GameStartedInternal()
	{
		gameStarted = true;
	}
	
	public void SendClientLoadLevelMessage(string levelName)
	{
		Debug.Log ("Sending Client Load Level Message");
		// RPCMode.Others makes every peer except the sender load the level.
		networkView.RPC("LoadLevel", RPCMode.Others, levelName);
	}
	
	private void InternalLevelLoad(string levelName)
	{

		Debug.Log ("In internal level load.");
		// The fade coroutine and the asynchronous load run at the same time.
		StartCoroutine(FadeIn(1));
		Application.LoadLevelAsync(levelName);
		
	}
	
	/// <summary>
	/// This runs as a received RPC or as a direct call; the stored name is what a client relays
	/// after its own load finishes.
	/// </summary>
	[RPC]
	public void LoadLevel(string levelName)
	{
		Debug.Log ("Loading Level");
		mainLevelName = levelName;
		LoadingDisplayStart();
		InternalLevelLoad(levelName);
	}

	public void OnLevelWasLoaded(int level)
	{
		Debug.Log ("Loading Level in dataPackage : Level: " + level);
		// These are build indices: 0, 1 and 3 end the session object, and any other index is
		// treated as a game level.
		if (level == 0 || level == 1 || level == 3) {
			Debug.Log ("Destroying Data Package");
			Destroy (this.gameObject);
		} else {
			Debug.Log("Level has loaded");
			// A started client sends LoadLevel back to the other peers. A started server
			// broadcasts ActivateStateManager to everyone.
			if (gameStarted && Network.isClient)
			{
				Debug.Log ("Sending loadlevel message to server");
				networkView.RPC("LoadLevel", RPCMode.Others, mainLevelName);
			}
			else if (gameStarted)
			{
				// The empty array passes no arguments to the RPC.
				networkView.RPC("ActivateStateManager", RPCMode.All, new object[]{});
			}
		}
	}

	[RPC]
	private void ActivateStateManager()
	{
		StateManager stateManager = GameObject.FindGameObjectWithTag(GlobalData.Tags.StateManager.ToString()).GetComponent<StateManager>();
		stateManager.Activate();
	}
	
	private void LoadingDisplayInit()
	{
		// The order matches the flag index: 0 is the first gear and 1 is the second.
		gearImages = new Texture[]{loadGear1, loadGear2};
		currentGearImg = loadGear1;
		// The gear is a square sized by the texture height, placed at 90% of the screen. For
		// example, on a 1920×1080 screen with a 64-pixel gear, it is drawn at (1664, 908).
		float gearSize = loadGear1.height;
		//adjust this if we want to scale things at some point
		gearRect = new Rect(Screen.width*.9f - gearSize, Screen.height * .9f - gearSize, gearSize, gearSize);

		textRect = new Rect(0f, 0f, Screen.width, Screen.height);
		textRect.center = new Vector2(Screen.width/2f, Screen.height/2f);

	}
	
	private void LoadingDisplayStart()
	{
		loading = true;
		loadingCamera.gameObject.SetActive(true);
	}
	
	[RPC]
	public void InternalEndLoading()
	{
		loading = false;
		loadingCamera.gameObject.SetActive(false);
	}
	
	/// <summary>
	/// The local flag is cleared at once, and the RPC then hides the camera on all peers, this one
	/// included.
	/// </summary>
	public void EndLoading()
	{
		loading = false;
		networkView.RPC("InternalEndLoading", RPCMode.All);
	}
	
	/// <summary>
	/// Each frame, the timer's Percent() is used as the alpha. When the timer finishes, full
	/// opacity is forced and the fade flag is cleared.
	/// </summary>
	public IEnumerator FadeIn(float transitionTime = 0.3f)
	{
		isfading = true;
		Timer transitionTimer = new Timer(transitionTime, false);
		float alpha = 0;
		
		while(!transitionTimer.IsFinished())
		{
			alpha = transitionTimer.Percent();
			guiColor = new Color(1,1,1,alpha);
			yield return 0;
		}
		
		guiColor = new Color(1,1,1,1);
		isfading = false;
	}
}
