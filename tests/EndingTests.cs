/*
 * Drives a match from start to end on a server peer and a client peer, and checks each peer's exit
 * code and printed output for how the match ends, how leaving and pausing bring players back to a
 * menu, and the HUD and effects. Each test gives HostRun.RunPair one script per peer and shared
 * arguments. The seed 7 keeps the house and items the same from run to run. Scripts start from
 * MatchScripts' OneInvestigator and Client(0) pieces, and the output is cut at each echoed ">
 * screen" to pick out one screen.
 */
using Xunit;
using static MatchScripts;

/// <summary>Jobs 21-23: the end of the match, leaving and pausing, and the HUD, on two peers (server seed 7).</summary>
[Collection("network")]
public class EndingTests
{
    [Fact]
    public void MonsterDeathEndsTheMatchOnBothPeersThenMainMenuOrQuit()
    {
        // The server's investigator walks east for 1.6 s and then holds F for 5 s. Meanwhile the
        // client's monster steps into the investigators' row, and the client waits 10.5 s after
        // the win banner before it takes a screen.
        var (server, client) = HostRun.RunPair(
            OneInvestigator + "hold D\nwait 1.6\nrelease D\nhold F\nwait 5\nrelease F\nuntil Scene: GameOver 20\nwait 1\nscreen\nclick Main Menu\nuntil Scene: MainMenu 10\nwait 5\nscreen\n",
            Client(0) + "wait 0.3\nhold S\nwait 0.2\nrelease S\nuntil The Investigators Win! 30\nwait 10.5\nscreen\nuntil Scene: GameOver 30\nwait 1\nclick Quit Game\nwait 3\n", "--seed 7");
        Assert.Equal(0, server.exitCode);
        Assert.Equal(0, client.exitCode);
        Assert.Contains("Audio: defeatSound", client.output);
        Assert.Contains("Audio: VictoryMusic", server.output);
        // Split index 1 is the text between the first and the second "> screen" echo, so only the
        // server's GameOver screen is searched and not its later main menu.
        Assert.Contains("Button \"Quit Game\"", server.output.Split("> screen")[1]);
        // An Enter button on the server's final screen shows that the Main Menu click reached the
        // main menu.
        Assert.Contains("Button \"Enter\"", HostRun.LastScreen(server.output));
        Assert.Contains("Application quit", client.output);
        // Half way through the one-second fade to GameOver the screen is darkening, not starting the fade again each frame.
        var fade = System.Text.RegularExpressions.Regex.Match(HostRun.LastScreen(client.output), @"Texture """" at 0,0 1920x1080 alpha ([\d.]+)");
        // The alpha is parsed with the invariant culture, so its '.' decimal parses on any machine
        // locale.
        Assert.True(fade.Success && float.Parse(fade.Groups[1].Value, System.Globalization.CultureInfo.InvariantCulture) > 0.2f, "fade: " + fade.Value);
    }

    [Fact]
    public void LeaveReturnsEveryPeerToTheMenuAndEscapePauses()
    {
        // Only the server leaves, with Backspace and then leaveImage, but the client must still
        // reach MainMenu within its 30 s limit.
        var (server, client) = HostRun.RunPair(
            OneInvestigator + "key Backspace\nwait 0.5\nclick leaveImage\nuntil Scene: MainMenu 15\nwait 5\nscreen\n",
            Client(0) + "until Scene: MainMenu 30\nwait 5\nscreen\n", "--seed 7");
        Assert.Equal(0, server.exitCode);
        Assert.Equal(0, client.exitCode);
        Assert.Contains("Scene: Initialization", client.output);
        Assert.Contains("Button \"Enter\"", HostRun.LastScreen(server.output));
        Assert.Contains("Button \"Enter\"", HostRun.LastScreen(client.output));
        // A single host started straight in the level scene must reach GameOver within 5 s of
        // Escape and print the game-over line.
        var (code, paused) = HostRun.Run("wait 1\nkey Escape\nuntil Scene: GameOver 5\n", "--scene NetworkedLevelGenerationTesting");
        Assert.Equal(0, code);
        Assert.Contains("game Over :GameOver", paused);
    }

    [Fact]
    public void AbilityIconFadesLightningFlashesLightsFlickerAndTheCameraShakes()
    {
        var (server, client) = HostRun.RunPair(
            OneInvestigator + "screen\nkey Return\nwait 0.5\nscreen\nkey Semicolon\nobjects flashlight\nwait 0.4\nobjects flashlight\nwait 0.4\nobjects flashlight\nkey Equals\nwait 0.1\nobjects MultiplayerCamera\nwait 10\nscreen\n",
            Client(0) + "wait 14\n", "--seed 7");
        Assert.Equal(0, server.exitCode);
        // screens[1] is taken before Return, screens[2] 0.5 s after Return, and screens[3] after
        // the 10 s wait.
        string[] screens = server.output.Split("> screen");
        Assert.Contains("Texture \"abilityTexture\"", screens[1]);
        // Cutting screens[2] at the next "> key" keeps the check to that screen's listing, before
        // the later key and objects commands.
        Assert.DoesNotContain("abilityTexture", screens[2].Substring(0, screens[2].IndexOf("> key")));
        Assert.Contains("Texture \"abilityTexture\"", screens[3]);
        Assert.Contains("Audio: thunder at volume 1 on MultiplayerCamera", server.output);
        Assert.Contains("Audio: thunder at volume 1 on MultiplayerCamera", client.output);
        // Each match is a flashlight listing line followed by its indented light range line, one
        // for each of the three listings taken 0.4 s apart.
        var ranges = System.Text.RegularExpressions.Regex.Matches(server.output, @"^flashlight .*\n  light range ([\d.]+)", System.Text.RegularExpressions.RegexOptions.Multiline);
        Assert.Equal(3, ranges.Count);
        // The three ranges must not all be equal.
        Assert.False(ranges[0].Groups[1].Value == ranges[1].Groups[1].Value && ranges[1].Groups[1].Value == ranges[2].Groups[1].Value, "the flashlight flickers");
        // After Equals, no camera listing may sit at a height of exactly 15.
        Assert.DoesNotMatch(@"MultiplayerCamera \[MultiplayerCamera\] at \([\d.]+, 15, ", server.output.Substring(server.output.IndexOf("> key Equals")));
    }
}
