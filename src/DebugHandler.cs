using UnityEngine;

/// <summary>
/// Kept across scene loads. Only an instance that finds no other tagged handler on Awake marks
/// itself main.
/// </summary>
public class DebugHandler : MonoBehaviour {
	
	public bool main; //so the main - counts as only one so we can have one Hnadler for test scenes and not
					// needing another one for main game when multi-networking
	public bool skipTitle;
	public bool debugExample;
	
	private void Start () {
		DontDestroyOnLoad(this);
	}
	
	private void Awake () {
		MainObjectCheck(); //special check with main, if any is present other than me.main=false-> destroy it
	}
	
	private void OnLevelWasLoaded () {
		DebugObjectCheck(); //regular check for objects with specific tag.
	}
	
	/// <summary>
	/// Every handler runs this on load, and a main copy is never destroyed. The main one's run
	/// therefore removes the newly loaded copy, but only one copy is found per call.
	/// </summary>
	private void DebugObjectCheck () {
		//sign before the check, so other handlers of same kind (that needs to be gone) is considered present.
		tag = "Untagged"; //so we dont find itself
		GameObject debugHandler = GlobalData.Get(GlobalData.Tags.DebugHandler); //finds the tagged objects(2 wanted object and 1 me)
		// The found object must carry a DebugHandler, or GetComponent returns null and this
		// throws.
		if (debugHandler != null && !debugHandler.GetComponent<DebugHandler>().main) { //if there is a wanted object and its not "the main"
			DestroyImmediate(debugHandler); //"the main handler" is the one that should live forever and called "main"
		}
		//put sign back before exting
		tag = GlobalData.Tags.DebugHandler.ToString();
	}
	
	private void MainObjectCheck () {
		//sign before the check, so other handlers of same kind (that needs to be gone) is considered present.
		tag = "Untagged";
		GameObject debugHandler = GlobalData.Get(GlobalData.Tags.DebugHandler);
		if (debugHandler == null) { 
			main = true; //is the only (and therefore the main) one, so set main to true
		}
		//put sign back before exting
		tag = GlobalData.Tags.DebugHandler.ToString();
	}
}
