/*
 * Runs one host through the title, rules, credits, exit and game-over menus with clicks, pad input
 * and keys, and checks the exit code and what is drawn. Each test feeds HostRun.Run a script.
 * MenuShown waits for the Exit button and then 1.5 s before any input. The output is split at
 * echoed "> screen" markers: index 1 is the first screen taken and HostRun.LastScreen the final
 * one. A scripted screen that never echoes means the host quit before reaching it.
 */
using Xunit;

/// <summary>Jobs 1-5 and the game-over menu, run through the host as a player runs them.</summary>
public class FrontEndTests
{
    /// <summary>
    /// Shared lead-in: wait up to 20 s for "Exit" to appear, then let the menu settle for 1.5 s.
    /// </summary>
    const string MenuShown = "until Exit 20\nwait 1.5\n";

    [Fact]
    public void StartShowsTheMainMenu()
    {
        var (code, output) = HostRun.Run("wait 5\nscreen\n");
        string screen = HostRun.LastScreen(output);
        Assert.Equal(0, code);
        Assert.Contains("Global Data Initialized", output);
        foreach (string drawn in new[] { "Texture \"moon\"", "Texture \"manor\"", "Texture \"title\"", "Button \"Enter\"", "Button \"Rules\"", "Button \"Credits\"", "Button \"Exit\"" })
            Assert.Contains(drawn, screen);
    }

    [Fact]
    public void RulesOpensAndBackReturns()
    {
        var (code, output) = HostRun.Run(MenuShown + "click Rules\nwait 1\nscreen\nclick Back\nwait 1\nscreen\n");
        Assert.Equal(0, code);
        // Index 1 is the text after the first "> screen" echo, which is the rules page.
        string rules = output.Split("> screen")[1];
        // The screen lists back to front: the rules page comes after the background's moon and manor.
        Assert.True(rules.IndexOf("Texture \"rulesTexture\"") > rules.IndexOf("Texture \"manor\""), rules);
        string menu = HostRun.LastScreen(output);
        Assert.DoesNotContain("rulesTexture", menu);
        Assert.Contains("Button \"Rules\"", menu);
    }

    [Fact]
    public void CreditsRollAndBackReturns()
    {
        var (code, output) = HostRun.Run(MenuShown + "click Credits\nwait 2\nscreen\nclick Back\nwait 1\nscreen\n");
        Assert.Equal(0, code);
        // The search runs from the Credits click up to the Back click, so the label must come from
        // the roll itself and not from the menu that follows.
        string credits = output.Substring(output.IndexOf("> click Credits"));
        Assert.Contains("Label \"NETWORKING SYSTEM\"", credits.Substring(0, credits.IndexOf("> click Back")));
        string menu = HostRun.LastScreen(output);
        Assert.DoesNotContain("NETWORKING SYSTEM", menu);
        Assert.Contains("Button \"Credits\"", menu);
    }

    [Fact]
    public void CreditsReturnToTheMenuWhenTheRollEnds()
    {
        // Nothing is clicked after Credits, so the menu must come back on its own when the roll
        // ends within the 23 s wait.
        var (code, output) = HostRun.Run(MenuShown + "click Credits\nwait 23\nscreen\n");
        Assert.Equal(0, code);
        string menu = HostRun.LastScreen(output);
        Assert.DoesNotContain("Label \"Credits\"", menu);
        Assert.Contains("Button \"Enter\"", menu);
    }

    [Fact]
    public void ExitFadesOutAndQuits()
    {
        var (code, output) = HostRun.Run(MenuShown + "click Exit\nwait 0.3\nscreen\nwait 5\nscreen\n");
        Assert.Equal(0, code);
        // At 0.3 s the overlay alpha must start 0.1 to 0.9, so the fade is under way and neither
        // unstarted nor complete.
        Assert.Matches("Texture \"\" at 0,0 1920x1080 alpha 0\\.[1-9]", HostRun.LastScreen(output));
        Assert.Contains("Application quit", output);
        // Two screens are scripted but only one echo may appear, so the host must have quit during
        // the 5 s wait before the second.
        Assert.Single(System.Text.RegularExpressions.Regex.Matches(output, "> screen"));
    }

    [Fact]
    public void PadMovesTheSelectionAndActivatesAndGoesBack()
    {
        // Right then A opens Rules. A again, then Left and A, bring up the server and client
        // choice. B goes back to the main menu.
        var (code, output) = HostRun.Run(MenuShown + "pad 1 Right\npad 1 A\nwait 1\nscreen\npad 1 A\nwait 1\npad 1 Left\npad 1 A\nwait 1.5\nscreen\npad 1 B\nwait 1.5\nscreen\n", "--pads 1");
        Assert.Equal(0, code);
        string[] screens = output.Split("> screen");
        Assert.Contains("Texture \"rulesTexture\"", screens[1]);
        Assert.Contains("Button \"Server (Investigators)\"", screens[2]);
        Assert.Contains("Button \"Enter\"", HostRun.LastScreen(output));
    }

    [Fact]
    public void KeyboardStandsInForAMissingPad()
    {
        // With one pad set up but nothing pressed on it, Space from the keyboard still activates
        // Enter.
        var (code, output) = HostRun.Run(MenuShown + "key Space\nwait 1.5\nscreen\n", "--pads 1");
        Assert.Equal(0, code);
        Assert.Contains("Button \"Server (Investigators)\"", HostRun.LastScreen(output));
    }

    [Fact]
    public void GameOverMainMenuSwitchesLevel()
    {
        // Started straight in GameOver. 0.3 s after Main Menu the fade overlay must be part of the
        // way, and MainMenu must load within 5 s.
        var (code, output) = HostRun.Run("wait 0.5\nscreen\nclick Main Menu\nwait 0.3\nscreen\nuntil Scene: MainMenu 5\n", "--scene GameOver");
        Assert.Equal(0, code);
        string[] screens = output.Split("> screen");
        Assert.Contains("Button \"Main Menu\"", screens[1]);
        Assert.Contains("Button \"Quit Game\"", screens[1]);
        Assert.Matches("Texture \"\" at 0,0 1920x1080 alpha 0\\.[1-9]", screens[2]);
    }

    [Fact]
    public void GameOverQuitGameQuits()
    {
        var (code, output) = HostRun.Run("wait 0.5\nclick Quit Game\nwait 5\nscreen\n", "--scene GameOver");
        Assert.Equal(0, code);
        Assert.Contains("Application quit", output);
        // No screen echo at all means Quit Game ended the host during the 5 s wait.
        Assert.DoesNotContain("> screen", output);
    }
}
