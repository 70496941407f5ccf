/*
 * Plays two full matches through character select once, and lets every MatchTests test check the
 * house, the spawns and the music against that shared output. MatchRuns starts a seed-7 pair and a
 * seed-8 pair from the same scripts, so any difference between the two servers' maps comes from
 * the seed. Map cuts the printed map out of a run's output. MatchTests takes MatchRuns as a class
 * fixture, so the runs happen once however many tests read them.
 */
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

/// <summary>Two matches started through character select, with server seeds 7 and 8.</summary>
public class MatchRuns
{
    /// <summary>
    /// Filled once in the constructor and never changed afterwards.
    /// </summary>
    public readonly (int exitCode, string output) Server, Client, OtherSeedServer;

    /// <summary>
    /// Waits up to 40 s for generation, then 2 s more, then prints map, objects and screen in that
    /// order. Map relies on "&gt; objects" coming after "&gt; map".
    /// </summary>
    const string Ready = "until Generator Coroutine complete 40\nwait 2\nmap\nobjects\nscreen\n";

    public MatchRuns()
    {
        string server = "until Exit 20\nwait 1.5\nclick Enter\nwait 1\nclick Server (Investigators)\nuntil Player Connected 30\nwait 1\nclick join\nwait 0.5\nclick rightArrow\nwait 0.3\nclick join\nwait 0.5\nclick Confirm\nwait 0.5\nclick Confirm\n" + Ready + "wait 3\n";
        string client = "until Exit 20\nwait 1.5\nclick Enter\nwait 1\nclick Client (Monster)\nwait 1\ntype 127.0.0.1\nclick Confirm\nwait 3\nclick rightArrow\nwait 0.5\nclick Confirm\n" + Ready;
        (Server, Client) = HostRun.RunPair(server, client, "--seed 7");
        // A second full pair runs with seed 8. Only its server output is kept.
        OtherSeedServer = HostRun.RunPair(server, client, "--seed 8").server;
    }

    public static string Map(string output)
    {
        // Adding 6 skips the six characters of "> map\n", so the map starts on the next line.
        string rest = output.Substring(output.IndexOf("> map\n") + 6);
        // The map ends at the next "> objects" echo. If that echo is absent, Substring throws.
        return rest.Substring(0, rest.IndexOf("> objects"));
    }
}

/// <summary>Jobs 11, 12 and 24: the house, the game setup and the match music on both peers.</summary>
[Collection("network")]
public class MatchTests : IClassFixture<MatchRuns>
{
    /// <summary>
    /// xUnit builds one MatchRuns for the whole class and passes it to each test.
    /// </summary>
    readonly MatchRuns runs;

    public MatchTests(MatchRuns runs) { this.runs = runs; }

    [Fact]
    public void HouseIsGeneratedAndBuiltAlikeOnBothPeers()
    {
        Assert.Equal(0, runs.Server.exitCode);
        Assert.Equal(0, runs.Client.exitCode);
        Assert.Contains("GENERATE ROOM MAP", runs.Server.output);
        string serverMap = MatchRuns.Map(runs.Server.output);
        foreach (char tile in "#D.A") Assert.Contains(tile, serverMap);
        // The client's map must equal the server's with every A turned into '.', and the seed-8
        // map must differ from the seed-7 one.
        Assert.Equal(serverMap.Replace('A', '.'), MatchRuns.Map(runs.Client.output));
        Assert.NotEqual(serverMap, MatchRuns.Map(runs.OtherSeedServer.output));
        Assert.Contains("InvisibleBorder(Clone) [Wall]", runs.Server.output);
        Assert.DoesNotContain("Instructions\"", HostRun.LastScreen(runs.Client.output));
    }

    [Fact]
    public void PlayersSpawnArmedWithItemsPlacedOnBothPeers()
    {
        foreach (string output in new[] { runs.Server.output, runs.Client.output })
        {
            Assert.Contains("Priest(Clone) was added to the global data class", output);
            Assert.Contains("Psychic(Clone) was added to the global data class", output);
            Assert.Contains("Banshee(Clone) was added to the global data class", output);
            Assert.Contains("Camera Player Array Length: 3", output);
            // The spawns and the control schemes the server sends in one frame arrive in one frame.
            Assert.DoesNotContain("Exception:", output);
            // Two P tiles and one M tile match the two investigators and the monster.
            Assert.Equal(2, MatchRuns.Map(output).Count(c => c == 'P'));
            Assert.Equal(1, MatchRuns.Map(output).Count(c => c == 'M'));
            // Each peer must list two handguns at x 16.5 and y 0.8, with z from 20 to 29 ending
            // .8.
            Assert.Equal(2, Regex.Matches(output, @"^handgun\(Clone\) .* at \(16\.5, 0\.8, 2\d\.8\) facing \d+$", RegexOptions.Multiline).Count);
        }
        // The server must list exactly sixteen untagged clones resting at y 1.
        Assert.Equal(16, Regex.Matches(runs.Server.output, @"^\w+\(Clone\) \[Untagged\] at \([\d.]+, 1, [\d.]+\) facing \d+$", RegexOptions.Multiline).Count);
        Assert.Contains("Audio: pickupSound at volume 1 on bansheeWave(Clone)", runs.Server.output);
        Assert.Contains("Client has received spawn locations", runs.Client.output);
    }

    [Fact]
    public void MatchMusicStartsOnTheServerOnly()
    {
        Assert.Contains("Audio: matchMusic at volume 1 (loop) on MusicHandler", runs.Server.output);
        Assert.DoesNotContain("Audio: matchMusic", runs.Client.output);
    }
}
