/*
 * Each test drives both network peers through HostRun.RunPair, with a script for the server and
 * one for the client, starting both with --seed 7, and then searches their printed logs. Scripts
 * are built from MatchScripts constants or Client(n) followed by newline-separated steps such as
 * hold, release, wait, key, screen and objects. An objects step prints lines of the form
 * Name(Clone) [Tag] at (x, y, z), which the regexes read back, and screen dumps are searched for
 * named boxes and icons. The collection attribute makes xUnit run these tests one after another
 * with other classes in the network collection rather than in parallel.
 */
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;
using static MatchScripts;

/// <summary>Jobs 15-18 and 20: abilities, items, evil artifacts and minions on two peers (server seed 7, so the house and items are known).</summary>
[Collection("network")]
public class AbilityItemTests
{
    /// <summary>
    /// Between ServerStart and Generated, the server clicks join four times and then Confirm four
    /// times, 0.3 s apart. This is only a valid const because both of those are constants.
    /// </summary>
    const string FourInvestigators = ServerStart + "click join\nwait 0.3\nclick join\nwait 0.3\nclick join\nwait 0.3\nclick join\nwait 0.3\nclick Confirm\nwait 0.3\nclick Confirm\nwait 0.3\nclick Confirm\nwait 0.3\nclick Confirm\n" + Generated;

    [Fact]
    public void InvestigatorAbilitiesFlashDetectAndWardOnceEachCooldown()
    {
        // The server presses Return at 5.5 s and again after listing Ping and Cross, then waits
        // for a Sending cross hit line. Meanwhile the client walks W for 1 s, A for 3 s and S for
        // 1.3 s.
        var (server, client) = HostRun.RunPair(
            FourInvestigators + "wait 5.5\nkey Return\nwait 0.5\nobjects Ping\nobjects Cross\nkey Return\nuntil Sending cross hit 8\nwait 1.5\nobjects CrossBurst\nwait 3\n",
            Client(0) + "hold W\nwait 1\nrelease W\nhold A\nwait 3\nrelease A\nwait 4\nhold S\nwait 1.3\nrelease S\nwait 3\n", "--seed 7");
        Assert.Equal(0, server.exitCode);
        string output = server.output;
        Assert.Contains("Say Cheese!", output);
        Assert.Contains("PHOTO FLASH SLOWED p5", output);
        Assert.Matches(@"Ping\(Clone\) \[Untagged\] at \(11\.5, 1, 23\.5\)", output);
        Assert.Matches(@"Cross\(Clone\) \[Untagged\] at \(18\.5, 0\.8, 23\.5\)", output);
        // Multiline anchors make ^Detecting$ match whole lines only, so Single demands exactly one
        // detect line across the whole run.
        Assert.Single(System.Text.RegularExpressions.Regex.Matches(output, "^Detecting$", System.Text.RegularExpressions.RegexOptions.Multiline));
        Assert.Contains("Sending cross hit to Monster_New(Clone)", output);
        Assert.Contains("CrossBurst(Clone) [Untagged] at (18.5, 0.8, 23.5)", output);
        Assert.Contains("Doing percentage damage", output);
    }

    [Theory]
    [InlineData(0, "HOWL STUNNED p1", "wolfHowlBW")]
    [InlineData(1, "SCREAM is trying to do damage", "bansheeScreamBW")]
    [InlineData(2, "DarkCloud(Clone)", "draculaDarkBW")]
    public void MonsterAbilitiesReachTheInvestigators(int monster, string effect, string usedIcon)
    {
        // The client taps S and A, presses Return, dumps the screen, presses R and dumps the
        // screen again. usedIcon must appear as a Box label in those dumps.
        var (server, client) = HostRun.RunPair(
            OneInvestigator + "hold D\nwait 1.6\nrelease D\nwait 8\n",
            Client(monster) + "wait 0.3\nhold S\nwait 0.2\nrelease S\nhold A\nwait 1.2\nrelease A\nkey Return\nwait 0.3\nscreen\nwait 0.7\nkey R\nwait 1.5\nscreen\nobjects (Clone)\nwait 3\n", "--seed 7");
        Assert.Equal(0, client.exitCode);
        // The effect text may be printed by either peer, so both outputs are joined before the
        // check.
        Assert.Contains(effect, server.output + client.output);
        Assert.Contains("Box \"" + usedIcon + "\"", client.output);
    }

    /// <summary>The chest by the start, its pills, then the piano and fireplace east of it, then the clue in the west.</summary>
    [Fact]
    public void ItemsOpenHealPlayLightAndSway()
    {
        // HealthKit is listed at the start, again a second later, and once more after the
        // fireplace, which gives the three sway samples counted below.
        var (server, client) = HostRun.RunPair(
            OneInvestigator + "objects HealthKit\nwait 1\nobjects HealthKit\nhold S\nwait 1.15\nrelease S\nwait 0.3\nobjects InteractionPrompt\nkey Space\nwait 1\nobjects HealthPills\nkey Space\nwait 0.5\nobjects HealthPills\n"
                + "hold W\nwait 0.4\nrelease W\nhold D\nwait 2\nrelease D\nwait 0.3\nkey Space\nwait 0.3\nobjects Ping\nhold S\nwait 1.1\nrelease S\nwait 0.3\nkey Space\nwait 0.3\nobjects FireLight\nobjects HealthKit\n"
                + "hold W\nwait 1.68\nrelease W\nhold A\nwait 4.2\nrelease A\nwait 0.3\nkey Space\nwait 0.5\n",
            Client(0) + "wait 30\n", "--seed 7");
        Assert.Equal(0, server.exitCode);
        string output = server.output;
        // Only the integer part of z is fixed, so any fractional value after 17. passes.
        Assert.Contains("InteractionPrompt [Untagged] at (16.5, 0.8, 17.", output);
        Assert.Contains("Audio: chestOpen at volume 1 on Chest(Clone)", output);
        Assert.Matches(@"HealthPills\(Clone\) \[Untagged\] at \(16\.5, 0\.8, 17\.", output);
        Assert.Contains("Audio: useSound at volume 1 on MultiplayerCamera", output);
        // The echo of the next step follows the second HealthPills listing at once, so that
        // listing found no pills after the second Space.
        Assert.Contains("> objects HealthPills\n> hold W", output);
        Assert.Matches(@"Audio: pianoNote\d at volume 1 on Piano\(Clone\)", output);
        Assert.Contains("Ping(Clone) [Untagged] at (26.5, 2, 19)", output);
        Assert.Contains("FireLight(Clone) [Untagged] at (26.5, 2, 14)", output);
        Assert.Contains("This is a clue", output);
        var sway = Regex.Matches(output, @"HealthKit\(Clone\) \[Untagged\] at \(23\.5, 1, 17\.5\) facing (\d+)");
        // A swing lasts 3 s, so of three samples two of them a second apart, not all can face alike.
        Assert.Equal(3, sway.Count);
        Assert.True(sway.Select(m => m.Groups[1].Value).Distinct().Count() > 1, output);
    }

    [Fact]
    public void ArtifactBreaksUnderFireAndTheCountDrops()
    {
        // The server dumps the screen, walks A for 0.8 s, holds F for 6 s and dumps the screen
        // again.
        var (server, client) = HostRun.RunPair(
            OneInvestigator + "screen\nhold A\nwait 0.8\nrelease A\nhold F\nwait 6\nrelease F\nwait 1\nscreen\n",
            Client(0) + "wait 11\n", "--seed 7");
        Assert.Equal(0, server.exitCode);
        Assert.Contains("Audio: ArtifactHitSound", server.output);
        Assert.Contains("REMOVING ARTIFACT WITH ID", server.output);
        Assert.Contains("There are 2 remaining.", server.output);
        // Index 1 is the text between the first and second screen echo, which holds the first
        // dump. It has three artifact icons before the hit and two in the text LastScreen returns
        // afterwards.
        Assert.Equal(3, System.Text.RegularExpressions.Regex.Matches(server.output.Split("> screen")[1], "artifactIcon").Count);
        Assert.Equal(2, System.Text.RegularExpressions.Regex.Matches(HostRun.LastScreen(server.output), "artifactIcon").Count);
    }

    [Fact]
    public void MinionsSpawnOnBothPeers()
    {
        var (server, client) = HostRun.RunPair(
            OneInvestigator + "wait 19\nobjects Ghost\nwait 3\n",
            Client(0) + "wait 20\nobjects Ghost\n", "--seed 7");
        Assert.Equal(0, server.exitCode);
        Assert.Equal(0, client.exitCode);
        // Any numeric position passes; only a Ghost clone tagged NPC on each peer is required.
        Assert.Matches(@"Ghost\(Clone\) \[NPC\] at \([\d.]+, [\d.]+, [\d.]+\)", server.output);
        Assert.Matches(@"Ghost\(Clone\) \[NPC\] at \([\d.]+, [\d.]+, [\d.]+\)", client.output);
        Assert.DoesNotContain("KeyNotFoundException", server.output);
    }
}
