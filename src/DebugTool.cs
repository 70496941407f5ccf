/*
 * Copies the inspector-set flags into static switches that other code reads: once on Start, and
 * again every frame while loadNewDebugSetup stays ticked, so toggles made during play take effect.
 */
using UnityEngine;

public class DebugTool : MonoBehaviour {

	static public bool debuggingOn = false;
	static public bool networkedLevelCreationTestingOn;
	public bool loadNewDebugSetup = false;
	public bool setDebuggingOn = debuggingOn;
	public bool setNetworkedLevelCreationTestingOn = networkedLevelCreationTestingOn;
	
	// Use this for initialization
	public void Start () {
		UpdateVars();
	}
	
	public void Update()
	{
		if(loadNewDebugSetup)
		{
			UpdateVars();	
		}
	}
	
	public void UpdateVars()
	{
		debuggingOn = setDebuggingOn;
		networkedLevelCreationTestingOn = setNetworkedLevelCreationTestingOn;
	}
}
