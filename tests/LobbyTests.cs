using Xunit;

/// <summary>
/// Tests in this collection run one at a time and apart from other collections, so two pairs of
/// peers on one machine never overlap.
/// </summary>
[CollectionDefinition("network", DisableParallelization = true)]
public class NetworkCollection { }

/// <summary>Jobs 6-10: hosting, joining, character select, the quick lobby, the title menu and the network panel.</summary>
[Collection("network")]
public class LobbyTests
{
    const string MenuShown = "until Exit 20\nwait 1.5\n";
    const string ServerChoice = MenuShown + "click Enter\nwait 1\nclick Server (Investigators)\n";
    const string ClientJoins = MenuShown + "click Enter\nwait 1\nclick Client (Monster)\nwait 1\ntype 127.0.0.1\nclick Confirm\n";

    [Fact]
    public void HostAGameOpensCharacterSelectAsServerAndBackReturns()
    {
        // Back from the server/client choice must return to the main menu (screens[1]) before the
        // Server choice opens character select (screens[2]).
        var (code, output) = HostRun.Run(MenuShown + "click Enter\nwait 1\nclick Back\nwait 1.5\nscreen\n" + "click Enter\nwait 1\nclick Server (Investigators)\nwait 1.5\nscreen\n"
            // Three slots join and the third locks the Priest; the second leaves, which also clears the third, and both join again.
            + "click join\nwait 0.5\nclick join\nwait 0.5\nclick join\nwait 0.5\nclickat 1187 155\nwait 0.5\nclickat 912 130\nwait 0.5\nclickat 912 130\nwait 0.5\nclickat 1365 130\nwait 0.5\nscreen\n");
        Assert.Equal(0, code);
        string[] screens = output.Split("> screen");
        Assert.Contains("Button \"Enter\"", screens[1]);
        Assert.Contains("Button \"join\"", screens[2]);
        // screens[3] is taken after the last slot click.
        Assert.Contains("Label \"Priest\" at 1018,650", screens[3]);
        // "Error:" is searched in the whole run, not only in the screens.
        Assert.DoesNotContain("Error:", output);
    }

    [Fact]
    public void JoinAGameConnectsAndOpensCharacterSelectAsClient()
    {
        // The server stays up 4 s after the connection so the client has time to reach character
        // select and take its screen.
        var (server, client) = HostRun.RunPair(ServerChoice + "until Player Connected 30\nwait 4\n", ClientJoins + "wait 2\nscreen\n");
        Assert.Equal(0, client.exitCode);
        Assert.Contains("Player Connected", server.output);
        string screen = HostRun.LastScreen(client.output);
        Assert.Contains("Label \"Host IP: 127.0.0.1\"", screen);
        Assert.Contains("Label \"Werewolf\"", screen);
    }

    [Fact]
    public void JoinWithNoServerFailsAfterFiveSecondsAndCanRetry()
    {
        var (code, output) = HostRun.Run(MenuShown + "click Enter\nwait 1\nclick Client (Monster)\nwait 1\nclick Confirm\nuntil Could Not Connect to Server 8\n"
            + "type 127.0.0.1\nclick Confirm\nwait 4\nscreen\nuntil Could Not Connect to Server 4\nclick Back\nwait 1.5\nscreen\n");
        Assert.Equal(0, code);
        Assert.Contains("Caught failed connection attempt", output);
        // At 4 s into the second try Confirm is still shown, so the attempt has not given up yet.
        // The next until allows up to 4 s more for the failure.
        Assert.Contains("Button \"Confirm\"", output.Split("> screen")[1]);
        // Back after a failure returns to the server/client choice.
        Assert.Contains("Button \"Server (Investigators)\"", HostRun.LastScreen(output));
    }

    [Fact]
    public void CharacterSelectStartsTheMatchOnBothPeers()
    {
        // The server joins two slots with a right arrow between them and confirms twice. The
        // client moves right once before confirming.
        var (server, client) = HostRun.RunPair(
            ServerChoice + "until Player Connected 30\nwait 1\nclick join\nwait 0.5\nclick rightArrow\nwait 0.5\nclick join\nwait 0.5\nclick Confirm\nwait 0.5\nclick Confirm\nuntil State Manager Activated 30\nwait 3\n",
            ClientJoins + "wait 3\nclick rightArrow\nwait 0.5\nclick Confirm\nuntil State Manager Activated 30\nwait 0.5\nscreen\n");
        Assert.Equal(0, server.exitCode);
        Assert.Equal(0, client.exitCode);
        // A length of 3 on both peers counts the server's two joined slots and the client.
        Assert.Contains("Players list was adjusted with length of 3", server.output);
        Assert.Contains("Players list was adjusted with length of 3", client.output);
        // One right-arrow step gives monster choice 1.
        Assert.Contains("Monster Choice is...1", client.output);
        Assert.Contains("Scene: NetworkedLevelGenerationTesting", server.output);
        Assert.Contains("Texture \"bansheeInstructions\"", HostRun.LastScreen(client.output));
    }

    [Fact]
    public void QuickLobbyHostsJoinsAndStartsTheMatch()
    {
        // Match runs on both peers, so each prints its map and lists each character after
        // generation.
        const string Match = MatchScripts.Generated + "map\nobjects Detective\nobjects Psychic\nobjects Priest\nobjects Banshee\nscreen\n";
        var (server, client) = HostRun.RunPair(
            MenuShown + "key Backslash\nwait 1\nclick hostGameImage\nuntil Player Connected 30\nwait 0.5\nscreen\nkey Alpha2\nkey E\nclick Options [off]\nwait 0.3\nclickat 50 95\nkey Backspace\nkey Backspace\ntype 8\nwait 0.3\nscreen\nclick startGameImage\n" + Match + "wait 3\n",
            MenuShown + "key Backslash\nwait 1.5\nclick joinGameLobbyImage\nwait 1\nscreen\n" + Match);
        Assert.Equal(0, server.exitCode);
        Assert.Equal(0, client.exitCode);
        string[] screens = server.output.Split("> screen");
        Assert.Contains("Button \"startGameImage\"", screens[1]);
        // screens[2] is taken after the 8 is typed.
        Assert.Contains("TextField \"8\"", screens[2]);
        Assert.Contains("Button \"leaveGameLobbyImage\"", client.output.Split("> screen")[1]);
        foreach (string output in new[] { server.output, client.output })
        {
            // Exactly one activation per peer: a second start would print it twice.
            Assert.Single(System.Text.RegularExpressions.Regex.Matches(output, "State Manager Activated"));
            Assert.DoesNotContain("Exception:", output);
            Assert.Contains("Detective(Clone) [Player]", output);
            Assert.Contains("Psychic(Clone) [Player]", output);
            Assert.DoesNotContain("Priest(Clone)", output);
            Assert.Contains("Banshee(Clone) [Monster]", output);
            // Map must hold at least one P tile and one M tile.
            Assert.Contains('P', MatchRuns.Map(output));
            Assert.Contains('M', MatchRuns.Map(output));
        }
        // The server's monster health of 8 is in force on both peers: the full bar is twice the 450-pixel frame.
        Assert.Contains("Texture \"fillTexture\" at 735,10 900x64", HostRun.LastScreen(server.output));
        Assert.Contains("Texture \"fillTexture\" at 735,10 900x64", HostRun.LastScreen(client.output));
    }

    [Fact]
    public void TitleMenuCreditsInstructionsAndStart()
    {
        // Each panel must close before the next opens: screens[2] has the instructions but not the
        // credits, screens[3] has neither, and screens[4] has the credits again. Then startText
        // must load Lobby within 5 s.
        var (code, output) = HostRun.Run("wait 0.5\nclick creditsText\nwait 0.5\nscreen\nclick CloseImage\nwait 0.3\nclick instructionsText\nwait 0.3\nscreen\nclick closeInstructImage\nwait 0.3\nscreen\nclick creditsText\nwait 0.5\nscreen\nclick CloseImage\nwait 0.3\nclick startText\nuntil Scene: Lobby 5\n", "--scene TitleMenu");
        Assert.Equal(0, code);
        string[] screens = output.Split("> screen");
        Assert.Contains("Box \"CreditsScroll\"", screens[1]);
        Assert.DoesNotContain("CreditsScroll", screens[2]);
        Assert.Contains("Box \"instructGuiImage\"", screens[2]);
        Assert.DoesNotContain("instructGuiImage", screens[3]);
        Assert.Contains("Box \"CreditsScroll\"", screens[4]);
    }

    [Fact]
    public void NetworkPanelInitializesAServer()
    {
        var (code, output) = HostRun.Run("wait 0.5\nobjects Camera\nclick Initialize Server\nwait 0.5\nobjects Camera\n", "--scene NetworkPanel");
        Assert.Equal(0, code);
        string[] listings = output.Split("> objects Camera");
        // listings[1] is the Camera listing taken before the click.
        Assert.Contains("PlaceholderCamera", listings[1]);
        Assert.Contains("CameraForClearingScreenBuffer", listings[1]);
        // The panel's camera goes at the click, NetworkInit's once the server has started.
        Assert.DoesNotContain("PlaceholderCamera", listings[2]);
        Assert.DoesNotContain("CameraForClearingScreenBuffer", listings[2]);
    }
}
