/*
 * Runs one host per scene through HostRun.Run with --scene and checks its log: the TestGui1
 * button's rectangle before and after pressing D, and which marker ControllMappingTest spawns
 * while the Fire axis is 1.
 */
using Xunit;

/// <summary>Job 25: the debug and test scripts, each from its own scene.</summary>
public class DebugSceneTests
{
    [Fact]
    public void TestGuiButtonFollowsItsObjectAndTurnsWithD()
    {
        var (code, output) = HostRun.Run("wait 0.5\nscreen\nkey D\nwait 0.2\nscreen\n", "--scene TestGui1");
        Assert.Equal(0, code);
        Assert.Contains("Button \"Test\" at 960,540 100x100", output.Split("> screen")[1]);
        Assert.Contains("Button \"Test\" at 889,540 141x141", HostRun.LastScreen(output));
    }

    [Fact]
    public void ControllerMappingSpawnsAMarkerWhileTheAxisIsHeld()
    {
        var (code, output) = HostRun.Run("wait 0.3\nobjects Marker\naxis Fire 1\nwait 0.1\naxis Fire 0\nobjects Marker\n", "--scene ControllMappingTest");
        Assert.Equal(0, code);
        Assert.Contains("FireMarker(Clone)", output);
        Assert.DoesNotContain("InteractMarker(Clone)", output);
    }
}
