// The host's scenes and prefabs, in build order. Each holds only the objects, tags, names,
// children, components and field values that the scripts look up or read; art and sound are blank
// placeholders named after their field.
using System;
using System.Reflection;
using UnityEngine;

static partial class Scenes
{
    /// <summary>
    /// Shared skin that Placeholders gives to every unset GUISkin field. Register builds it before
    /// any scene builder can run.
    /// </summary>
    static GUISkin menuSkin;

    public static void Register()
    {
        menuSkin = new GUISkin { name = "MenuSkin" };
        // These are the custom style names the menus look up. Each is an empty style carrying only
        // its name.
        menuSkin.customStyles = new[] {
            new GUIStyle { name = "ButtonNormal" }, new GUIStyle { name = "ButtonHover" }, new GUIStyle { name = "ButtonClicked" },
            new GUIStyle { name = "NormalName" }, new GUIStyle { name = "ConfirmedName" }, new GUIStyle { name = "Description" },
        };
        // Made with MakeAsset, so it stays out of the scene and gets no messages. Resources finds
        // it under this name.
        Resources.Register("UnityInitNetwork", Engine.MakeAsset("UnityInitNetwork", go =>
        {
            Add<NetworkView>(go);
            Add<UnityInitNetwork>(go);
        }));
        // Registration order is the build index: Initialization 0, MainMenu 1,
        // NetworkedLevelGenerationTesting 2, GameOver 3, and so on. Numbered loads, the
        // OnLevelWasLoaded argument and the scene view numbering all use it, so moving a line
        // renumbers every later scene.
        Scene("Initialization", Initialization);
        Scene("MainMenu", MainMenu);
        Scene("NetworkedLevelGenerationTesting", Level);
        Scene("GameOver", GameOver);
        Scene("LobbyForNetworkedGenerationTesting", Lobby);
        Scene("TitleMenu", TitleMenu);
        Scene("NetworkPanel", NetworkPanel);
        Scene("Dungeon", Dungeon);
        Scene("HouseFrame", HouseFrame);
        Scene("TestGui1", TestGui);
        Scene("ControllMappingTest", ControllerMapping);
        Scene("DebugTool", DebugTools);
        GUISkin oguiSkin = new GUISkin { name = "DefaultSkin" };
        Resources.Register("OGui/DefaultSkin", oguiSkin);
        // Settings asset with a default height of 1080 and the skin above, found by its resource
        // path.
        OGuiSettings ogui = ScriptableObject.CreateInstance<OGuiSettings>();
        ogui.DefaultHeight = 1080;
        ogui.DefaultSkin = oguiSkin;
        Resources.Register("OGUI/OGuiSettings", ogui);
        // Blank textures of 1024 x 4096 and 64 x 64, each named after its resource.
        Resources.Register("GUI/Credits/CreditsScroll", new Texture2D(1024, 4096) { name = "CreditsScroll" });
        Resources.Register("GUI/Credits/CloseImage", new Texture2D(64, 64) { name = "CloseImage" });
    }

    static void Scene(string name, Action build)
    {
        // Wrapping the builder makes every load first log "Scene: NAME", which a host script can
        // wait for with until.
        Engine.scenes.Add(new System.Collections.Generic.KeyValuePair<string, Action>(name, () =>
        {
            Debug.sink("Scene: " + name);
            build();
        }));
    }

    // ---- helpers ----

    static GameObject Obj(string name, string tag = null, GameObject parent = null)
    {
        // Tag and parent are set only when given. A child is attached through its transform.
        GameObject go = new GameObject(name);
        if (tag != null) go.tag = tag;
        if (parent != null) go.transform.parent = parent.transform;
        return go;
    }

    /// <summary>Adds a component, fills its unset art and sound fields with placeholders, then lets init set the rest.</summary>
    static T Add<T>(GameObject go, Action<T> init = null) where T : Component
    {
        // Placeholders fills only null fields, so init, running after it, can replace any of them.
        // Fields that init leaves unset keep their blank asset.
        T c = go.AddComponent<T>();
        Placeholders(c);
        init?.Invoke(c);
        return c;
    }

    static void Placeholders(Component c)
    {
        // Only scripts are filled. Engine components such as AudioSource or Camera stay as made.
        if (!(c is MonoBehaviour)) return;
        // Only public instance fields are filled, so a private [SerializeField] field stays null.
        foreach (FieldInfo f in c.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public))
        {
            // A value the script's own field initializer already set is kept.
            if (f.GetValue(c) != null) continue;
            // Each blank is named after its field: a field named logo gets
            // Texture2D.Blank("logo"). Every GUISkin field shares menuSkin, while each GUIStyle
            // field gets a fresh style of its own.
            if (f.FieldType == typeof(Texture2D) || f.FieldType == typeof(Texture)) f.SetValue(c, Texture2D.Blank(f.Name));
            else if (f.FieldType == typeof(AudioClip)) f.SetValue(c, AudioClip.Blank(f.Name));
            else if (f.FieldType == typeof(GUISkin)) f.SetValue(c, menuSkin);
            else if (f.FieldType == typeof(GUIStyle)) f.SetValue(c, new GUIStyle { name = f.Name });
        }
    }

    static Texture[] Textures(params string[] names)
    {
        // One blank texture per name, in the given order, so array indices match the names.
        return Array.ConvertAll(names, n => (Texture)Texture2D.Blank(n));
    }

    // ---- build index 0: ModeManager and its handlers, kept across loads ----

    static void Initialization()
    {
        // The handlers hang under ModeManager as children, each with the tag it is found by.
        // DebugHandler is made as its own root object.
        GameObject managers = Obj("ModeManager");
        Add<ModeManager>(managers);
        Add<SceneHandler>(Obj("SceneHandler", "SceneHandler", managers));
        GameObject audio = Obj("AudioHandler", "AudioHandler", managers);
        Add<AudioSource>(audio);
        Add<AudioHandler>(audio);
        Add<GUIHandler>(Obj("GuiHandler", "GuiHandler", managers));
        Add<UnityNetworkRoot>(Obj("NetworkRoot", "NetworkRoot", managers), r => r.prefix = "Unity");
        Add<DebugHandler>(Obj("DebugHandler", "DebugHandler"));
    }

    // ---- build index 1: the main menu ----

    static void MainMenu()
    {
        GameObject gui = Obj("GUIHandler");
        Add<MenuInputManager>(gui);
        Add<MainBackgroundGUI>(gui);
        Add<MainBackgroundColorGUI>(gui);
        Add<MenuCloudsGUI>(gui);
        Add<TitleGUI>(gui);
        Add<MainMenuGUI>(gui);
        Add<RulesGUI>(gui);
        Add<CreditsGUI>(gui);
        Add<ChooseNetworkGUI>(gui);
        Add<InputIPGUI>(gui);
        CharacterSelectGUI select = Add<CharacterSelectGUI>(gui);
        NetworkInitObject(select);
    }

    /// <summary>
    /// Shared by MainMenu, the lobby and the network panel. Only MainMenu passes a character select
    /// screen; the other two pass null as lobbyGUI.
    /// </summary>
    static NetworkInit NetworkInitObject(CharacterSelectGUI lobbyGUI)
    {
        GameObject net = Obj("NetworkInit", "NetworkInit");
        Add<NetworkView>(net);
        // The clearing camera is a child of NetworkInit and is also handed to it as a field.
        GameObject clearCamera = Obj("CameraForClearingScreenBuffer", null, net);
        Add<Camera>(clearCamera);
        return Add<NetworkInit>(net, n =>
        {
            // Every scene that builds a NetworkInit gets this same prefab object.
            n.dataPackagePrefab = DataPackagePrefab();
            n.CameraForClearingScreenBuffer = clearCamera;
            n.lobbyGUI = lobbyGUI;
            n.playerPrefab = Characters.InvestigatorPrefabs();
            n.playerOrder = new[] { CharacterSelectGUI.CharacterName.DETECTIVE, CharacterSelectGUI.CharacterName.PSYCHIC, CharacterSelectGUI.CharacterName.PRIEST, CharacterSelectGUI.CharacterName.JOURNALIST };
            n.monsterPrefabs = Characters.MonsterPrefabs();
        });
    }

    /// <summary>
    /// Cached prefab, null until the first DataPackagePrefab call. That call also registers the
    /// Resources path, so the path is registered only once.
    /// </summary>
    static GameObject dataPackage;

    /// <summary>Prefabs/PersistentData/MainMenuDataPackage: the data package with its loading camera and textures.</summary>
    static GameObject DataPackagePrefab()
    {
        if (dataPackage != null) return dataPackage;
        dataPackage = Engine.MakeAsset("MainMenuDataPackage", go =>
        {
            go.tag = "DataPackage";
            Add<NetworkView>(go);
            GameObject camera = Obj("LoadingCamera", null, go);
            Add<AudioListener>(camera);
            Add<DataPackageForGame>(go, d =>
            {
                // The Camera goes on the LoadingCamera child, not on the package, and is added
                // here so it exists when the field is set.
                d.loadingCamera = Add<Camera>(camera);
                // 0 the server's, 1 a client's fallback, 2-5 one for each monster.
                d.loadingInstructions = Textures("serverInstructions", "clientInstructions", "werewolfInstructions", "bansheeInstructions", "draculaInstructions", "changelingInstructions");
            });
        });
        Resources.Register("Prefabs/PersistentData/MainMenuDataPackage", dataPackage);
        return dataPackage;
    }

    // ---- build index 3: the game-over menu ----

    static void GameOver()
    {
        // Leaving the game-over screen goes back to MainMenu by name.
        Add<GameOver>(Obj("GameOver"), g => g.goToLevel = "MainMenu");
        GameObject gui = Obj("GUIHandler");
        Add<MenuInputManager>(gui);
        // The game-over screen shows from its first frame, without waiting to be switched on.
        Add<GameOverGUI>(gui, g => g.displayed = true);
    }

    // ---- build index 4: the quick lobby (MainMenu.cs), laid out on a 1440 x 900 grid ----

    static void Lobby()
    {
        NetworkInit networkInit = NetworkInitObject(null);
        GameObject camera = Obj("MenuCamera", "MainCamera");
        GameObject lobby = Obj("MainMenu");
        Add<NetworkView>(lobby);
        Add<MainMenu>(lobby, m =>
        {
            m.mainGameLevel = "NetworkedLevelGenerationTesting";
            m.menuCamera = Add<Camera>(camera);
            m.networkInit = networkInit;
            m.titleX = 0.5f; m.titleY = 0.2f;
            m.hostX = 0.35f; m.hostY = 0.6f;
            // Host and drop-host get the same position, as do join-lobby and leave-lobby.
            m.dropHostX = 0.35f; m.dropHostY = 0.6f;
            m.joinLobbyX = 0.65f; m.joinLobbyY = 0.6f;
            m.leaveLobbyX = 0.65f; m.leaveLobbyY = 0.6f;
            m.startX = 0.5f; m.startY = 0.8f;
        });
    }

    // ---- build index 5: the older title menu (Menu_GUI) ----

    static void TitleMenu()
    {
        GameObject menu = Obj("Menu_GUI");
        Add<AudioSource>(menu);
        Add<Menu_GUI>(menu, m =>
        {
            // Start leads to the lobby scene, by name.
            m.startSceneDest = "LobbyForNetworkedGenerationTesting";
            m.imageSizeAdj = 1f;
            m.titleXPercent = 0.5f; m.titleYPercent = 0.15f;
            m.startXPercent = 0.5f; m.startYPercent = 0.5f;
            m.instructXPercent = 0.5f; m.instructYPercent = 0.62f;
            m.creditsXPercent = 0.5f; m.creditsYPercent = 0.74f;
            m.instructGuiXPercent = 0.5f; m.instructGuiYPercent = 0.5f;
            m.instructGuiWidthPercent = 0.8f; m.instructGuiHeightPercent = 0.8f;
            m.closeInstructSizePercent = 0.5f;
        });
    }

    // ---- build index 6: the debug network panel (NetworkGUI) ----

    static void NetworkPanel()
    {
        NetworkInitObject(null);
        GameObject panel = Obj("NetworkGUI");
        // The panel's CameraDestroyOnStart is a bare object with no components.
        Add<NetworkGUI>(panel, n => n.CameraDestroyOnStart = Obj("PlaceholderCamera"));
    }
}
