/*
 * Checks the rules the menus rest on inside the test process: pad axes firing once per push,
 * monster choice in GlobalData, muting, keeping one DebugHandler, clicking with a pad, hit tests
 * on rotated buttons, and credit scroll timing. Each test builds the objects it needs, steps time
 * with Engine.Frame, then destroys them. It also puts back the static state it touched (GamePad,
 * Input.joystickNames, GlobalData.mute, AudioHandler.Singleton), since the tests share one
 * process.
 */
using UnityEngine;
using XInputDotNetPure;
using Xunit;

/// <summary>
/// Runs these tests one at a time, apart from other collections, because they share static engine,
/// pad and global state.
/// </summary>
[CollectionDefinition("engine", DisableParallelization = true)]
public class EngineCollection { }

/// <summary>The rules the menus rest on, run in this process on the engine stand-in.</summary>
[Collection("engine")]
public class MenuRuleTests
{
    /// <summary>
    /// Only exists to expose the protected GamePadAxis to the test; it draws nothing.
    /// </summary>
    class Probe : GamepadGUI
    {
        public static bool Axis(string axis, int pad) { return GamePadAxis(axis, pad); }
        public override void Render() { }
        protected override void DrawGUI() { }
    }

    [Fact]
    public void GamePadAxisFiresOncePerPushForEachPadAndAction()
    {
        // Connects pad slot 1, which GamePadAxis then reads as pad index 0.
        GamePad.Connect(1);
        GameObject menu = new GameObject("menu");
        menu.AddComponent<MenuInputManager>();
        menu.AddComponent<Probe>();
        GamePad.SetStick(1, true, 1f, 0f);
        Engine.Frame(0.016f);
        Assert.True(Probe.Axis("moveRight", 0));
        // A second read in the same frame must be false, so one push fires once.
        Assert.False(Probe.Axis("moveRight", 0));
        Assert.False(Probe.Axis("moveLeft", 0));
        // Pad index 1 has nothing connected, so it never fires.
        Assert.False(Probe.Axis("moveRight", 1));
        GamePad.SetStick(1, true, 0f, 0f);
        Engine.Frame(0.016f);
        // Letting go of the stick re-arms the axis, and the next push fires again.
        Assert.False(Probe.Axis("moveRight", 0));
        GamePad.SetStick(1, true, 1f, 0f);
        Engine.Frame(0.016f);
        Assert.True(Probe.Axis("moveRight", 0));
        GamePad.SetStick(1, true, 0f, 0f);
        Object.DestroyImmediate(menu);
        // Disconnects the pad so later tests start with none.
        GamePad.Connect(0);
    }

    static Player NewPlayer(string id)
    {
        Player player = new GameObject(id).AddComponent<Player>();
        player.id = id;
        return player;
    }

    [Fact]
    public void GlobalDataTakesTheLastPlayerAsTheMonster()
    {
        GlobalData.InitializeGlobalData();
        GlobalData.AddPlayers(new[] { NewPlayer("p1"), NewPlayer("p2"), NewPlayer("p3") });
        // Three players: the first two are investigators and the last, p3, is the monster.
        Assert.Equal(new[] { "p1", "p2" }, System.Array.ConvertAll(GlobalData.GetInvestigators(), p => p.id));
        Assert.Equal("p3", GlobalData.GetMonster().id);
        Assert.True(GlobalData.PlayerIndexExists(2));
        // Indices start at 0, so 2 exists and 3 does not.
        Assert.False(GlobalData.PlayerIndexExists(3));
    }

    [Fact]
    public void AudioHandlerTakesVolumeAndMuteFromGlobalDataAndMutesEverySource()
    {
        GlobalData.masterVolume = 0.4f;
        GlobalData.mute = false;
        // Clears the static singleton so Init adopts this handler; it is cleared again at the end.
        AudioHandler.Singleton = null;
        GameObject go = new GameObject("AudioHandler");
        go.AddComponent<AudioSource>();
        AudioHandler handler = go.AddComponent<AudioHandler>();
        handler.exampleSoundTwo = AudioClip.Blank("exampleSoundTwo");
        handler.Init();
        Assert.Equal(0.4f, handler.speaker.volume);
        handler.PlayLoopedExampleSoundTwo();
        handler.MuteVolume(true);
        Assert.True(GlobalData.mute);
        Assert.All(go.GetComponentsInChildren<AudioSource>(), source => Assert.True(source.mute));
        // Two sources: the one added by hand and one that comes with the looped sound.
        Assert.Equal(2, go.GetComponentsInChildren<AudioSource>().Length);
        // TemporaryMuteVolume(false) unmutes only the speaker; GlobalData.mute stays true.
        handler.TemporaryMuteVolume(false);
        Assert.True(GlobalData.mute);
        Assert.False(handler.speaker.mute);
        GlobalData.mute = false;
        AudioHandler.Singleton = null;
        Object.DestroyImmediate(go);
    }

    [Fact]
    public void TheMainDebugHandlerRemovesALaterOne()
    {
        GameObject first = new GameObject("DebugHandler") { tag = "DebugHandler" };
        DebugHandler main = first.AddComponent<DebugHandler>();
        GameObject second = new GameObject("DebugHandler") { tag = "DebugHandler" };
        DebugHandler extra = second.AddComponent<DebugHandler>();
        // The first handler created becomes the main one.
        Assert.True(main.main);
        Assert.False(extra.main);
        // Broadcasts a level load to the main handler, which must remove the later one.
        first.BroadcastMessage("OnLevelWasLoaded", null, SendMessageOptions.DontRequireReceiver);
        Assert.True(second == null);
        Assert.Equal("DebugHandler", first.tag);
        Object.DestroyImmediate(first);
    }

    class TextureButtonScreen : GamepadGUI
    {
        public int clicks;
        /// <summary>
        /// Gives the screen a skin before base Awake runs.
        /// </summary>
        protected override void Awake() { skin = new GUISkin(); base.Awake(); }
        public override void Render() { DrawGUI(); }
        protected override void DrawGUI() { if (GamepadButton(new Rect(0, 0, 100, 100), Texture2D.Blank("button"), 0)) clicks++; }
    }

    [Fact]
    public void AHeldPadButtonClicksATextureButtonOnceOnRelease()
    {
        GamePad.Connect(1);
        // Reports one joystick name so the menu reads pad input.
        Input.joystickNames = new[] { "pad" };
        GameObject menu = new GameObject("menu");
        menu.AddComponent<MenuInputManager>();
        TextureButtonScreen screen = menu.AddComponent<TextureButtonScreen>();
        screen.displayed = true;
        GamePad.SetButton(1, "A", true);
        for (int i = 0; i < 3; i++) Engine.Frame(0.016f);
        // Holding A for three frames must not click.
        Assert.Equal(0, screen.clicks);
        GamePad.SetButton(1, "A", false);
        for (int i = 0; i < 3; i++) Engine.Frame(0.016f);
        // Letting A go gives exactly one click.
        Assert.Equal(1, screen.clicks);
        Object.DestroyImmediate(menu);
        Input.joystickNames = new string[0];
        GamePad.Connect(0);
    }

    [Fact]
    public void ARotatedButtonIsHitWhereItIsDrawnAndLetsGoWhenDeactivated()
    {
        GuiButton button = new GuiButton(new Vector2(200, 100), new Vector2(500, 500), null);
        button.Rotation = 90f;
        // Turned a quarter clockwise about its top-left corner, it covers x 400 to 500 and y 500 to 700.
        Assert.True(button.ContainsGuiPoint(new Vector2(450, 600)));
        // (650, 550) lies inside the unrotated rectangle, x 500 to 700 and y 500 to 600, but
        // outside the rotated one.
        Assert.False(button.ContainsGuiPoint(new Vector2(650, 550)));
        // After Activate then Deactivate, the next Update must leave the button inactive, with the
        // mouse at 0,0.
        button.Activate();
        button.Deactivate();
        Input.mousePosition = Vector3.zero;
        button.Update();
        Assert.False(button.IsActive);
    }

    class CreditsRoll : MonoBehaviour
    {
        public Credits credits;
        public bool complete;
        /// <summary>
        /// OnGUI can run more than once in a frame, and every pass calls RenderCredits, which
        /// returns true once the roll has finished.
        /// </summary>
        void OnGUI() { if (credits.RenderCredits()) complete = true; }
    }

    [Fact]
    public void CreditsScrollAtTheirSpeedHoweverManyGuiPassesAFrameHas()
    {
        Resources.Register("GUI/Credits/CreditsScroll", new Texture2D(1024, 1200));
        Resources.Register("GUI/Credits/CloseImage", new Texture2D(64, 64));
        CreditsRoll roll = new GameObject("credits").AddComponent<CreditsRoll>();
        roll.credits = new Credits();
        // At 10 pixels a second, the 1944-high image leaves a 972-high area after 97 s.
        for (int i = 0; i < 1800; i++) Engine.Frame(0.05f);
        // 1800 frames of 0.05 s make 90 s, short of the 97 s roll; 200 more frames reach 100 s.
        Assert.False(roll.complete);
        for (int i = 0; i < 200; i++) Engine.Frame(0.05f);
        Assert.True(roll.complete);
        Object.DestroyImmediate(roll.gameObject);
    }

    [Fact]
    public void TitleMenuCreditsRollToTheirEndWhileTheLayoutIsEditedLive()
    {
        Resources.Register("GUI/Credits/CreditsScroll", new Texture2D(1024, 1200) { name = "CreditsScroll" });
        Resources.Register("GUI/Credits/CloseImage", new Texture2D(64, 64));
        Menu_GUI menu = new GameObject("title").AddComponent<Menu_GUI>();
        // One 64x64 texture serves all four images; only the credits text gets its own.
        menu.titleText = menu.startText = menu.instructionsText = menu.instructGuiImage = new Texture2D(64, 64);
        menu.creditsText = new Texture2D(64, 64);
        menu.imageSizeAdj = 1f;
        menu.creditsXPercent = menu.creditsYPercent = 0.5f;
        // Turns on live layout editing while the roll plays.
        menu.editRealTime = true;
        Engine.Frame(0.05f);
        // A click at 960,540, the middle of a 1920x1080 screen, lands on the credits text placed
        // at 0.5 by 0.5. Two frames then let the panel draw.
        GUI.QueueClick(960, 540);
        Engine.Frame(0.05f);
        Engine.Frame(0.05f);
        Assert.Contains(GUI.LastFrame, c => c.text == "CreditsScroll");
        // At 10 pixels a second, the 1944-high image leaves a 972-high area after 97 s; the panel then closes.
        for (int i = 0; i < 2000; i++) Engine.Frame(0.05f);
        // 2000 frames of 0.05 s make 100 s, past the 97 s roll.
        Assert.DoesNotContain(GUI.LastFrame, c => c.text == "CreditsScroll");
        Object.DestroyImmediate(menu.gameObject);
    }
}
