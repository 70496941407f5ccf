/*
 * Plays a generated match on a server peer and a client peer with pad, key and stick input, and
 * checks movement, weapons, damage, low health and revives. It compares each peer's printed object
 * listings and screens. Place reads positions from those listings, so the two peers can be checked
 * to agree on where a character stands. The shared scripts TwoInvestigators and MonsterCloses
 * chain onto MatchScripts' ServerStart, Generated and Client pieces.
 */
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;
using static MatchScripts;

/// <summary>Jobs 13, 14 and 19: playing a match on two peers (server seed 7, so the house and items are known).</summary>
[Collection("network")]
public class MatchPlayTests
{
    /// <summary>
    /// Joins two slots on the server with a right arrow between them and confirms twice before the
    /// house is generated.
    /// </summary>
    const string TwoInvestigators = ServerStart + "click join\nwait 0.5\nclick rightArrow\nwait 0.3\nclick join\nwait 0.5\nclick Confirm\nwait 0.5\nclick Confirm\n" + Generated;
    /// <summary>The werewolf steps into the investigators' row and walks west to meet them.</summary>
    const string MonsterCloses = "wait 0.3\nhold S\nwait 0.2\nrelease S\nhold A\nwait 1.5\nrelease A\n";

    /// <summary>Where the last `objects NAME` listing of a run put NAME: (x, z) and facing.</summary>
    static (float x, float z, float facing) Place(string output, string name)
    {
        // Matches whole lines such as "Detective(Clone) [Player] at (16.5, 0, 28.1) facing 90".
        // Group 1 is x, group 2 is z and group 3 is the facing; the y value is skipped.
        MatchCollection found = Regex.Matches(output, "^" + Regex.Escape(name) + @"\(Clone\) \[\w+\] at \(([-\d.]+), [-\d.]+, ([-\d.]+)\) facing (\d+)$", RegexOptions.Multiline);
        // If NAME was never listed, Count is 0 and index -1 throws, which fails the test.
        Match last = found[found.Count - 1];
        // Parsed with the invariant culture so the '.' decimals read the same on any locale.
        float F(int i) => float.Parse(last.Groups[i].Value, CultureInfo.InvariantCulture);
        return (F(1), F(2), F(3));
    }

    [Fact]
    public void PadAndKeysMoveAndTurnPlayersSeenByTheOtherPeer()
    {
        var (server, client) = HostRun.RunPair(
            ServerStart + "pad 1 A\nwait 0.5\npad 1 A\n" + Generated + "pad 1 stick L 0 1\nwait 1\npad 1 stick L 0 0\npad 1 stick R 1 0\nwait 0.5\npad 1 stick R 0 0\nobjects Detective\nobjects MultiplayerCamera\nwait 5\nobjects Monster_New\n",
            Client(0) + "wait 4\nobjects Detective\nhold D\nwait 0.8\nobjects Legs\nwait 0.2\nrelease D\nobjects Monster_New\nwait 6\nobjects MultiplayerCamera\n", "--seed 7 --pads 1");
        Assert.Equal(0, server.exitCode);
        Assert.Equal(0, client.exitCode);
        var detective = Place(server.output, "Detective");
        // Pushing up must carry p1 north past z 27.5, and the right stick must leave it facing 90.
        Assert.True(detective.z > 27.5f, "the left stick moved p1 north: " + detective);
        Assert.Equal(90f, detective.facing);
        // Precision 1 compares the two peers' z after rounding to one decimal, so small drift
        // between peers passes.
        Assert.Equal(detective.z, Place(client.output, "Detective").z, 1);
        var monster = Place(client.output, "Monster_New");
        Assert.True(monster.x > 37.5f, "D moved the monster east: " + monster);
        Assert.Equal(monster.x, Place(server.output, "Monster_New").x, 1);
        // Legs listed while D is still held must face 90, with a sprite whose first value starts
        // 0.2, 0.5 or 0.7.
        Assert.Matches(@"Legs \[Untagged\] at [^\n]* facing 90\n  sprite \(0\.[257]", client.output);
        // The server camera must sit at x 16.5 with z from 25 to 29; the client's must sit at x 38
        // or 39.
        Assert.Matches(@"MultiplayerCamera \[MultiplayerCamera\] at \(16\.5, [\d.]+, 2[5-9]", server.output);
        Assert.Matches(@"MultiplayerCamera \[MultiplayerCamera\] at \(3[89]\.", client.output);
    }

    [Fact]
    public void WeaponsPickUpSwapAndFireDamagesTheMonsterOnBothPeers()
    {
        var (server, client) = HostRun.RunPair(
            OneInvestigator + "hold S\nwait 1\nrelease S\nhold A\nwait 0.2\nrelease A\nkey Space\nwait 0.5\nobjects tommyGun\nhold W\nwait 1\nrelease W\nhold D\nwait 1.8\nrelease D\nhold F\nwait 4\nrelease F\nkey R\nwait 0.5\nobjects baseballBat\nscreen\nwait 2\n",
            Client(0) + "wait 0.3\nhold S\nwait 0.2\nrelease S\nwait 9\nscreen\n", "--seed 7");
        Assert.Equal(0, server.exitCode);
        Assert.Contains("Audio: pickupSound at volume 1 on tommyGun(Clone)", server.output);
        Assert.Contains("Audio: attackSound at volume 1 on tommyGun(Clone)", server.output);
        Assert.Contains("Audio: shellSound", server.output);
        // 16 to 41 shots during the 4 s hold bounds the fire rate at about 4 to 10 a second.
        Assert.InRange(Regex.Matches(server.output, "attackSound at volume 1 on tommyGun").Count, 16, 41);
        // Both weapons lie at y 0.8: the tommy gun at x 14 or 15 and the bat at x 20 to 29.
        Assert.Matches(@"tommyGun\(Clone\) \[Untagged\] at \(1[45]\.\d+, 0\.8,", server.output);
        Assert.Matches(@"baseballBat\(Clone\) \[Untagged\] at \(2\d\.\d+, 0\.8,", server.output);
        Assert.Contains("Label \"The Investigators Win!\"", HostRun.LastScreen(server.output));
        string clientScreen = HostRun.LastScreen(client.output);
        // A width of 0 on the client means the bar is empty.
        Assert.Contains("Texture \"fillTexture\" at 735,10 0x64", clientScreen);
        Assert.Contains("Label \"The Investigators Win!\"", clientScreen);
    }

    [Fact]
    public void BatAndSaberHitThenLowHealthBlinksRumblesAndRegenerates()
    {
        // 24 listings 0.05 s apart sample the Detective over about 1.2 s, enough to catch a blink.
        string samples = "";
        for (int i = 0; i < 24; i++) samples += "objects Detective\nwait 0.05\n";
        var (server, client) = HostRun.RunPair(
            ServerStart + "pad 1 A\nwait 0.5\npad 1 A\n" + Generated + "pad 1 X\nwait 0.3\npad 1 stick L 1 0\nwait 1.6\npad 1 stick L 0 0\nwait 1.2\npad 1 RT\nwait 0.7\npad 1 RT\nwait 0.1\nscreen\nwait 1.5\n" + samples + "wait 12\nscreen\nobjects BloodSplat\n",
            Client(2) + MonsterCloses + "wait 0.5\nhold F\nwait 3\nrelease F\nwait 14\n", "--seed 7 --pads 1");
        Assert.Equal(0, server.exitCode);
        Assert.Contains("Audio: attackSound at volume 1 on baseballBat(Clone)", server.output);
        // A width of 400 to 439 out of 450 on the first screen is a small bite taken from a full
        // bar.
        Assert.Matches(@"Texture ""fillTexture"" at 735,10 4[0-3]\dx64", server.output.Split("> screen")[1]);
        Assert.Contains("Audio: attackSound at volume 1 on saber(Clone)", server.output);
        // After the 12 s wait the bar is back at the full 450.
        Assert.Contains("Texture \"fillTexture\" at 735,10 450x64", HostRun.LastScreen(server.output));
        Assert.Contains("Pad 1 rumbles 1, 1", server.output);
        Assert.Contains("BloodSplat(Clone) [Untagged] at (2", server.output);
        // The blink shows as a Detective sprite whose second colour value is below 0.95.
        Assert.Matches(@"Detective\(Clone\) [^\n]*\n  sprite \([\d.]+, [\d.]+\) colour \(\d[.\d]*, (0\.[0-8]|0\.9[0-4])", server.output);
        var lowHealth = new System.Collections.Generic.List<float>();
        foreach (Match m in Regex.Matches(server.output, @"^Pad 1 rumbles (0\.\d+), ", RegexOptions.Multiline))
            lowHealth.Add(float.Parse(m.Groups[1].Value, CultureInfo.InvariantCulture));
        // There must be at least three low-health rumbles, and the last must be weaker than the
        // strongest.
        Assert.True(lowHealth.Count > 2 && lowHealth[^1] < lowHealth.Max(), "regeneration softens the low-health rumble: " + string.Join(" ", lowHealth));
    }

    [Fact]
    public void InvestigatorGoesDownAndATeammateRevivesThem()
    {
        var (server, client) = HostRun.RunPair(
            TwoInvestigators + "hold D\nwait 1.6\nrelease D\nwait 7\nobjects DownedPlayer\nhold S\nwait 0.6\nrelease S\nhold Space\nuntil REVIVING p1 10\nrelease Space\nwait 0.5\nobjects Priest\nwait 1\nobjects ReviveEffect\n",
            Client(0) + MonsterCloses + "hold F\nwait 5\nrelease F\nwait 12\n", "--seed 7");
        Assert.Equal(0, server.exitCode);
        // The downed marker sits on the ground at x 24-point-something and z 23.5.
        Assert.Matches(@"DownedPlayer\(Clone\) \[Untagged\] at \(24\.\d+, 0, 23\.5\)", server.output);
        Assert.Contains("Removing arrow of Priest(Clone)", server.output);
        Assert.Contains("Priest(Clone) [Player] at (24", server.output);
        Assert.Contains("ReviveEffect(Clone) [Untagged] at (24", server.output);
    }
}
