// The debug and test scripts' scenes (job 25): each script runs in a scene of its own.
using UnityEngine;

static partial class Scenes
{
    static GameObject MainCamera()
    {
        GameObject camera = Obj("Main Camera", "MainCamera");
        Add<Camera>(camera, c => c.orthographicSize = 10f);
        camera.transform.position = new Vector3(0f, 15f, 0f);
        camera.transform.rotation = Quaternion.Euler(90f, 0f, 0f);
        return camera;
    }

    /// <summary>TestGui1 puts an OGui button over its object; keys grow, turn, select and activate it.</summary>
    static void TestGui()
    {
        MainCamera();
        Add<TestGui1>(Obj("TestGui1"));
    }

    /// <summary>ControllMappingTest spawns a marker while each axis it names is held full.</summary>
    static void ControllerMapping()
    {
        GameObject camera = MainCamera();
        Add<GuideArrows>(camera, g => { g.cam = camera.GetComponent<Camera>(); g.targetColors = new[] { Color.red }; g.arrow = Match.GuideArrow(); });
        Add<ControllMappingTest>(Obj("ControllMappingTest"), c =>
        {
            c.fireButton = "Fire";
            c.interactButton = "Interact";
            c.specialButton = "Special";
            c.fireTest = Engine.MakeAsset("FireMarker", null);
            c.interactTest = Engine.MakeAsset("InteractMarker", null);
            c.specialTest = Engine.MakeAsset("SpecialMarker", null);
        });
    }

    /// <summary>DebugTool copies its settings into its statics; a second DebugHandler shows the duplicate check.</summary>
    static void DebugTools()
    {
        Add<DebugTool>(Obj("DebugTool"), d => d.setDebuggingOn = true);
        Add<DebugHandler>(Obj("DebugHandler", "DebugHandler"));
    }
}
