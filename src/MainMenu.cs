/*
 * Runs the networked lobby menu with Unity's legacy immediate-mode GUI and networking. OnGUI
 * rebuilds every button rectangle from screen-relative positions. It draws one set of buttons,
 * depending on whether this instance hosts, is a client or is neither. Clicks only set boolean
 * flags, which Update consumes and turns into calls on the NetworkInit component found in Start.
 * On game start, the host broadcasts the playtest values by RPC, then tells the persistent data
 * package created in Start to send the level-load message. Digit and letter keys also resize the
 * player list and broadcast a monster choice.
 */
using UnityEngine;

public class MainMenu : MonoBehaviour {
	
	public string mainGameLevel;
	
	public Camera menuCamera;
	
	public float titleSizeMod = 1.0f;
	public float startSizeMod = 1.0f;
	public float hostSizeMod = 1.0f;
	public float dropHostSizeMod = 1.0f;
	public float joinLobbySizeMod = 1.0f;
	public float leaveLobbySizeMod = 1.0f;
	
	private float screenSizeAdjX;
	private float screenSizeAdjY;
	
	
	private Rect optionRect = new Rect(0,0, 100, 30);
	public Rect ipAddressFieldRect = new Rect(0, 20, 100, 30);
	
	public Rect tempNameRect;

	Rect option1Rect = new Rect(0, 60, 100, 30);
	Rect select1Rect = new Rect(0, 80, 100, 30);

	Rect option2Rect = new Rect(0, 120, 100, 30);
	Rect select2Rect = new Rect(0, 140, 100, 30);

	Rect option3Rect = new Rect(0, 180, 100, 30);
	Rect select3Rect = new Rect(0, 200, 100, 30);

	Rect option4Rect = new Rect(0, 230, 100, 30);
	Rect select4Rect = new Rect(0, 270, 100, 30);
	
	
	public Rect startGameRect;
	public bool startGame;
	
	public Rect joinGameRect;
	
	public Rect startLobbyRect;
	
	public Texture2D black;
	
	public Texture2D blackOakManorTitleImage;
	
	public Texture2D startGameImage;
	public Texture2D hostGameImage;
	public Texture2D stopHostingImage;
	public Texture2D joinGameLobbyImage;
	
	public Texture2D leaveGameLobbyImage;
	
	public Rect backgroundRect;
	public Texture2D backgroundImage;

	public Rect titleRect;
	public float titleX;
	public float titleY;

	public Rect startRect;
	public float startX;
	public float startY;

	public Rect hostRect;
	public float hostX;
	public float hostY;

	public Rect dropHostRect;
	public float dropHostX;
	public float dropHostY;

	public Rect joinLobbyRect;
	public float joinLobbyX;
	public float joinLobbyY;

	public Rect leaveLobbyRect;
	public float leaveLobbyX;
	public float leaveLobbyY;

	
	string mHealthString = "20";
	string pHealthString = "16";
	string mSpeedString = "5";
	string pSpeedString = "5";

	bool optionsOpen = false;
	
	/// <summary>
	/// These parsed numbers are what the host broadcasts on game start. They change only while the
	/// options panel is open and DrawMenu parses the fields, so until then they keep these initial
	/// values.
	/// </summary>
	int monsterHealth = 20;
	int playerHealth = 16;
	float monsterSpeed = 5.0f;
	float playerSpeed = 5.0f;
	
	public string serverIpAddress = "127.0.0.1";
	public string ipAddress = "127.0.0.1";

	public IpAddressUtil ipUtil;
	public Rect serverIpRect = new Rect(0, 40, 100, 30);
	
	public DataPackageForGame dataPackage;
	public bool ipRetrieved = false;
	
	public GameObject[] monsters;
	
	// Use this for initialization
	void Start () {
	
		
		// An object tagged NetworkInit with a NetworkInit component must exist when the menu
		// starts. This assignment replaces any inspector value, and Update and DrawMenu use the
		// component every frame.
		networkInit = GameObject.FindGameObjectWithTag("NetworkInit").GetComponent<NetworkInit>();
		
		mHealthString = GlobalData.monsterHealth.ToString(); pHealthString = GlobalData.playerHealth.ToString();
		mSpeedString = GlobalData.monsterSpeed.ToString(); pSpeedString = GlobalData.playerSpeed.ToString();
		
		dataPackageInit();
		
		ipAddressFieldRect = new Rect(0, 20, 200, 40);
		serverIpRect = new Rect(0, 40, 140, 20);
		
	}
	
	// Update is called once per frame
	void Update () {
		//If starting game start background networking and change levels
		if(startGame == true)
		{
			// The RPC goes to every peer, this host included, and is sent before StartGame issues
			// the level-load message.
			networkView.RPC("SetPlaytestData", RPCMode.All, monsterHealth, playerHealth, monsterSpeed, playerSpeed);
			StartGame();
			startGame = false;
		}
		
		// Each flag is set by a click in OnGUI and cleared after its call, so one click triggers one
		// network action.
		if(joinGame == true)
		{
			networkInit.connectClient(serverIpAddress);
			joinGame = false;
		}
		
		if(startLobby == true)
		{
			networkInit.createServer();
			startLobby = false;
		}
		
		if(leaveLobby == true)
		{
			networkInit.disconnectClient();
			leaveLobby = false;
		}
		
		if(dropLobby == true)
		{
			networkInit.destroyServer();
			dropLobby = false;
		}
		
		//temp so we can setup game variables
		KeyInputToSetupGameVariables();
	
	}
	
	void OnGUI () {
		
		// Scale factors against a 1440 by 900 reference layout: for example, a 1920 by 1080 screen
		// gives 1.333 and 1.2. They must be set before the RectRelative calls below, which read
		// them.
		screenSizeAdjX = Screen.width/1440.0f; screenSizeAdjY = Screen.height/900.0f;
		
		backgroundRect = new Rect(0,0, Screen.width, Screen.height);
		
		titleRect = RectRelative(titleX, titleY, blackOakManorTitleImage.width, blackOakManorTitleImage.height, titleSizeMod);
		startGameRect = RectRelative(startX , startY, startGameImage.width, startGameImage.height, startSizeMod);
		hostRect = RectRelative(hostX, hostY, hostGameImage.width, hostGameImage.height, hostSizeMod);
		dropHostRect = RectRelative(dropHostX, dropHostY, stopHostingImage.width, stopHostingImage.height, dropHostSizeMod);
		leaveLobbyRect = RectRelative(leaveLobbyX, leaveLobbyY, leaveGameLobbyImage.width, leaveGameLobbyImage.height, leaveLobbySizeMod);
		joinLobbyRect = RectRelative(joinLobbyX, joinLobbyY , joinGameLobbyImage.width, joinGameLobbyImage.height, joinLobbySizeMod);
		
		GUI.DrawTexture(backgroundRect, black);
		DrawMenu();
	}
	
	protected void DrawMenu()
	{
		GUI.DrawTexture(backgroundRect, backgroundImage);	
		GUI.Label(ipAddressFieldRect, "Your IP: " + networkInit.getIP(), myGUIStyle);
		
		GUI.Box(titleRect, blackOakManorTitleImage);
		
		// Exactly one button set is drawn. The host sees Stop Hosting, plus Start Game once a
		// player has connected. An unconnected instance sees Join, Host and the server IP field. A
		// connected client sees only Leave.
		if(Network.isServer == true)
		{
			if(clientsConnected == true)
			{
				if(GUI.Button(startGameRect, startGameImage))
					startGame = true;
			}
			if(GUI.Button(dropHostRect, stopHostingImage))
				dropLobby = true;
		}
		else if (Network.isClient == false)
		{
			if(GUI.Button(joinLobbyRect, joinGameLobbyImage))
				joinGame = true;
			if(GUI.Button(hostRect, hostGameImage))
				startLobby = true;
			// Update reads this field when joinGame is set, so the join uses whatever address it
			// holds at that moment.
			serverIpAddress = GUI.TextField(serverIpRect, serverIpAddress);
		}
		else{
			if(GUI.Button(leaveLobbyRect, leaveGameLobbyImage))
				leaveLobby = true;
		}
		
				
		optionsOpen = GUI.Toggle(optionRect, optionsOpen, "Options", myGUIStyle);
		
		if(optionsOpen == true)
		{
		GUI.Label(option1Rect, "Monster Health");
		mHealthString = GUI.TextField(select1Rect, mHealthString);
		// int.TryParse and float.TryParse set the value to zero when the text does not parse, so a
		// blank or non-numeric field sends zero on game start.
		int.TryParse(mHealthString, out monsterHealth);
		
		GUI.Label(option2Rect, "Player Health");
		pHealthString = GUI.TextField(select2Rect, pHealthString);
		int.TryParse(pHealthString, out playerHealth);
		
		GUI.Label(option3Rect, "Monster Speed");
		mSpeedString = GUI.TextField(select3Rect, mSpeedString);
		float.TryParse(mSpeedString, out monsterSpeed);
		
		GUI.Label(option4Rect, "Player Speed");
		pSpeedString = GUI.TextField(select4Rect, pSpeedString);
		float.TryParse(pSpeedString, out playerSpeed);
		}
		
		
	}
	
	
	
	private void StartGame()
	{
			Debug.Log("StartGame");
			menuCamera.gameObject.SetActive(false);
			dataPackage.GameStartedAsServer();	//handle any persistent variables we need to bring into the level
			
			// With no level name, the menu camera is still turned off and the data package still
			// gets GameStartedAsServer, but no load message is sent.
			if(mainGameLevel != null)
			{
				dataPackage.SendClientLoadLevelMessage(mainGameLevel);
			}
	}
	
	
	[RPC]
	public void LoadLevel(string levelName)
	{
		Application.LoadLevel(levelName);
	}
	
	[RPC]
	public void SetPlaytestData(int monsterHealth, int playerHealth, float monsterSpeed, float playerSpeed)
	{
		GlobalData.SetGameValues(monsterHealth, playerHealth, monsterSpeed, playerSpeed);
	}
	
	void checkForIp()
	{
	}
	
	public NetworkInit networkInit;
	public GameObject networkInitPrefab;
	public GUIStyle myGUIStyle;
	
	void dataPackageInit()
	{
		GameObject dataPackageObj;
		// Resources.Load only finds assets under a Resources folder, so the prefab must sit at
		// Prefabs/PersistentData/MainMenuDataPackage there.
		Object dataPackagePrefab = Resources.Load("Prefabs/PersistentData/MainMenuDataPackage") as GameObject;
		dataPackageObj = (GameObject)Instantiate(dataPackagePrefab);
		// Unity appends (Clone) to instantiated objects, and taking the text before it restores
		// the prefab name: MainMenuDataPackage(Clone) becomes MainMenuDataPackage.
		dataPackageObj.name = dataPackageObj.name.Split(new string[] {"(Clone)"}, System.StringSplitOptions.None)[0];
		dataPackage = dataPackageObj.GetComponent<DataPackageForGame>();
		dataPackage.menuReference = this;
	}

	public void OnPlayerConnected() {
		// Unity calls this on the server for each connecting player, and setting the flag unlocks
		// the Start Game button.
		clientsConnected = true;
	}
	
	/// <summary>
	/// Sizes a rectangle as the image size times the screen scale and sizeMod, then centers it at
	/// fractions of the screen, so 0.5 and 0.5 puts it mid-screen. For example, a 300 by 100 image
	/// at sizeMod 1 on a 1920 by 1080 screen becomes 400 by 120, centered at (960, 540).
	/// </summary>
	public Rect RectRelative(float xPos, float yPos, int imageWidth, int imageHeight, float sizeMod)
	{
		float width = imageWidth * screenSizeAdjX * sizeMod;
		float height = imageHeight * screenSizeAdjY * sizeMod;
		
		Rect newRect = new Rect(0,0, width, height);
		newRect.center = new Vector2(xPos* Screen.width, yPos* Screen.height);
		
		return newRect;
	}
	
	public bool startLobby = false;
	public bool dropLobby = false;
	public bool clientsConnected = false;
	public bool joinGame = false;
	public bool leaveLobby = false;
	
	
	void KeyInputToSetupGameVariables()
	{
		if(Input.GetKeyDown(KeyCode.Alpha1))
		{
			Debug.Log("ONE INVESTIGATOR");
			// Each digit key passes its number plus one, so key 3 sets the list length to 4. The
			// else-if chain handles only one digit per frame.
			networkInit.AdjustLengthOfPlayersList(1 + 1);
		}
		else if(Input.GetKeyDown(KeyCode.Alpha2))
		{
			Debug.Log("TWO INVESTIGATOR");
			networkInit.AdjustLengthOfPlayersList(2 + 1);
		}
		else if(Input.GetKeyDown(KeyCode.Alpha3))
		{
			Debug.Log("THREE INVESTIGATOR");
			networkInit.AdjustLengthOfPlayersList(3 + 1);
		}
		else if(Input.GetKeyDown(KeyCode.Alpha4))
		{
			Debug.Log("FOUR INVESTIGATOR");
			networkInit.AdjustLengthOfPlayersList(4 + 1);
		}
		
		//monster selection
		if(Input.GetKeyDown(KeyCode.W))
		{
			Debug.Log("WEREWOLF");
			networkView.RPC("SyncPlayerSelection", RPCMode.All, 0);
		}
		if(Input.GetKeyDown(KeyCode.E))
		{
			Debug.Log("BANSHEE");
			networkView.RPC("SyncPlayerSelection", RPCMode.All, 1);
		}
		if(Input.GetKeyDown(KeyCode.R))
		{
			Debug.Log("CHANGELING");
			networkView.RPC("SyncPlayerSelection", RPCMode.All, 2);
		}
		if(Input.GetKeyDown(KeyCode.T))
		{
			Debug.Log("DRACULA");
			networkView.RPC("SyncPlayerSelection", RPCMode.All, 3);
		}
	}
	
	[RPC]
	public void ChangeNumberOfInvestigators(int n)
	{
		GlobalData.SetNumberOfInvestigators(n);
	}
	
	[RPC]
	public void SyncPlayerSelection(int m)
	{
		networkInit.SetMonster(m);
	}
}
