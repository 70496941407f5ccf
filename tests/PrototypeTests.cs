/*
 * Runs the host in the Dungeon and HouseFrame scenes with seed 3 and sends it a script of a wait
 * followed by a map command. Each test checks the exit code and the map printed after the "> map"
 * echo for wall and door tiles.
 */
using Xunit;

/// <summary>The prototype level builders (part of job 25), each from its own scene.</summary>
public class PrototypeTests
{
    [Fact]
    public void DungeonBuildsWallsAndDoors()
    {
        var (code, output) = HostRun.Run("wait 2\nmap\n", "--scene Dungeon --seed 3");
        Assert.Equal(0, code);
        Assert.Contains("Generating dungeon.", output);
        string map = output.Substring(output.IndexOf("> map"));
        Assert.Contains("###", map);
        Assert.Contains("D", map);
    }

    [Fact]
    public void HouseFrameBuildsItsFrameOnGrass()
    {
        var (code, output) = HostRun.Run("wait 2\nmap\n", "--scene HouseFrame --seed 3");
        Assert.Equal(0, code);
        string map = output.Substring(output.IndexOf("> map"));
        Assert.Contains(",###", map);
    }
}
