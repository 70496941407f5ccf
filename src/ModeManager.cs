using UnityEngine;

public class ModeManager : MonoBehaviour 
{
    public SceneHandler sceneHandler;
	public AudioHandler audioHandler;
    public DebugHandler debugHandler;
    public GUIHandler guiHandler;
    public NetworkRoot networkRoot;

    public MainMenuGUI mainMenuGui;

    delegate void UpdateDelegate();
    UpdateDelegate UpdateFunction;
	
	// Use this for initialization
    void Start()
    {
        Begin();
    }

    void Init()
    {
        // This object persists across scene loads.
        DontDestroyOnLoad(gameObject);

        //Initialize All handlers
        sceneHandler = GlobalData.Get(GlobalData.Tags.SceneHandler).GetComponent<SceneHandler>();
        sceneHandler.Init();

		audioHandler = GlobalData.Get(GlobalData.Tags.AudioHandler).GetComponent<AudioHandler>();
		audioHandler.Init();

        guiHandler = GlobalData.Get(GlobalData.Tags.GuiHandler).GetComponent<GUIHandler>();
        guiHandler.Init();

        networkRoot = GlobalData.Get(GlobalData.Tags.NetworkRoot).GetComponent<NetworkRoot>();
        networkRoot.Init();

        // The handlers are initialized before the players dictionary is created.
        GlobalDataInit();      
    }

    void Begin()
    {
        // UpdateFunction is set here, before the first Update, so the delegate is never null.
        Init();

        //Update Delegate
        UpdateFunction = InitializeSceneUpdate;

        //Scene Handler
        InitializeSceneInit();
        
        //Handle debug start options first
        DebugStartOptions();
        
		//if were showing the start menu, there is no level behind to load first for instantiation of managers though the 
		//GUI will have stuff to be initialized as usual
		sceneHandler.LoadScene(SceneHandler.Scenes.MainMenu);
    }

    void GlobalDataInit()
    {
        GlobalData.InitializeGlobalData();
    }

    void DebugStartOptions()
    {
        VerifyDebugObject();

        if (debugHandler.skipTitle)
        {
            
        }
    }
	
	// Update is called once per frame
	void Update () 
    {
        // The delegate swaps per scene; see OnLevelWasLoaded.
        UpdateFunction();
        
	}

    //Scene Update functions
    void InitializeSceneUpdate()
    {

    }

    void MainMenuSceneUpdate()
    {

    }

    void ExampleSceneUpdate()
    {

    }

    //Load Scene Stuff
    void RetrieveLoadedLevelUpdate()
    {
        // Polls each frame until the scene handler reports the load done, then switches to that
        // scene's update.
        if (sceneHandler.LevelLoadCheckComplete())
        {
			if (sceneHandler.SceneLoaded(SceneHandler.Scenes.Initialization))
			{
                InitializeSceneInit();
                UpdateFunction = InitializeSceneUpdate;
			}
			else if (sceneHandler.SceneLoaded(SceneHandler.Scenes.MainMenu))
			{
                MainMenuSceneInit(); 
                UpdateFunction = MainMenuSceneUpdate;
			}
        }        
    }

    //Scene Init Functions
    void InitializeSceneInit()
    {
    }

    void MainMenuSceneInit()
    {
        // Found by object name, not by tag.
        mainMenuGui = GameObject.Find("GUIHandler").GetComponent<MainMenuGUI>();
        mainMenuGui.Init();
        StartCoroutine(mainMenuGui.GetComponent<MainBackgroundGUI>().Enable());
    }

    void OnLevelWasLoaded()
    {
        // Every level load falls back to polling until the new scene is identified.
        UpdateFunction = RetrieveLoadedLevelUpdate;

        VerifyDebugObject();
    }

    void VerifyDebugObject()
    {
        // The lookup runs only while the reference is null, e.g. when the old handler went away
        // with a scene.
        if (debugHandler == null)
        {
            debugHandler = GlobalData.Get(GlobalData.Tags.DebugHandler).GetComponent<DebugHandler>();
        }
    }
}
