/*
 * Starts a networked match. Activate runs Init, which finds each handler by tag, initialises the
 * handlers in a fixed order and, on a client, tells the other peers it is done. Activate then
 * starts GameSetup, whose work runs only on the server. The server waits for that confirmation and
 * for house generation, spawns the players and places items. It then sends RPCs to all peers, so
 * each one fills GlobalData's player list and hooks the input, camera and health handlers to it.
 * On a new level, OnLevelWasLoaded removes the other object found with the StateManager tag.
 */
using UnityEngine;
using System.Collections;

public class StateManager : MonoBehaviour{
    private ItemHandler itemHandler;
    private WeaponHandler weaponHandler;
    private InputHandler inputHandler;
    private HealthHandler healthHandler;
    private MinionHandler minionHandler;

	#region MusicHandler
	private MusicHandler musicHandler;
	private HouseGenerator houseGenerator;
	#endregion
	
    private ItemSpawner itemSpawner;
    private NetworkInit networkInit;
    private MultiplayerCamera multiplayerCamera;
    private bool clientInitComplete;
    
    public void Init() {
        Debug.Log ("State Manager Init");
        GetHandlers();
        InitializeHandlers();
        if (Network.isClient) {
            ConfirmInitCompletion();
        }
        Debug.Log ("End State Manager Init");
    }
    private void GetHandlers() {
        Debug.Log ("Getting Handlers");
        // Each lookup takes an object carrying the tag named after the enum value. If no such
        // object exists, the GetComponent call throws here, before any handler has been
        // initialised.
        itemHandler = GameObject.FindGameObjectWithTag(GlobalData.Tags.ItemHandler.ToString()).GetComponent<ItemHandler>();
        weaponHandler = GameObject.FindGameObjectWithTag(GlobalData.Tags.WeaponHandler.ToString()).GetComponent<WeaponHandler>();
        inputHandler = GameObject.FindGameObjectWithTag(GlobalData.Tags.InputHandler.ToString()).GetComponent<InputHandler>();
        healthHandler = GameObject.FindGameObjectWithTag(GlobalData.Tags.HealthHandler.ToString()).GetComponent<HealthHandler>();
        minionHandler = GameObject.FindGameObjectWithTag(GlobalData.Tags.MinionHandler.ToString()).GetComponent<MinionHandler>();
        musicHandler = GameObject.FindGameObjectWithTag(GlobalData.Tags.MusicHandler.ToString()).GetComponent<MusicHandler>();
        houseGenerator = GameObject.FindGameObjectWithTag(GlobalData.Tags.HouseGenerator.ToString()).GetComponent<HouseGenerator>();
        itemSpawner = GameObject.FindGameObjectWithTag(GlobalData.Tags.ItemSpawner.ToString()).GetComponent<ItemSpawner>();
        networkInit = GameObject.FindGameObjectWithTag(GlobalData.Tags.NetworkInit.ToString()).GetComponent<NetworkInit>();
        multiplayerCamera = GameObject.FindGameObjectWithTag(GlobalData.Tags.MultiplayerCamera.ToString()).GetComponent<MultiplayerCamera>();
        Debug.Log("All handlers retrieved");
    }
    private void InitializeHandlers() {
        Debug.Log ("Global Data Init");
        GlobalData.InitializeGlobalData();
        Debug.Log ("Item Handler Init");
        itemHandler.Init();
        Debug.Log ("House Init");
        houseGenerator.Init ();
        Debug.Log ("Item Init");
        // houseGenerator is initialised before itemSpawner and minionHandler, which receive that
        // same instance in their own Init.
        itemSpawner.Init(houseGenerator);
        Debug.Log ("Input Init");
        inputHandler.Init();
        Debug.Log ("Health Init");
        healthHandler.Init();
        Debug.Log ("Minion Init");
        minionHandler.Init(houseGenerator);
        Debug.Log ("Weapon Init");
        weaponHandler.Init();
        multiplayerCamera.Init();
        musicHandler.Init ();
        Debug.Log("All Inits Done");
    }
    private IEnumerator GameSetup() {
    	Debug.Log ("Game Setup");
		Debug.Log ("Before Generate Call");
        if (Network.isServer) {
            // The server waits until a confirmation RPC has set clientInitComplete. Because this
            // is a single flag, the first confirmation to arrive releases the wait.
            yield return StartCoroutine(ReceiveClientInitConfirmation());
            yield return StartCoroutine(houseGenerator.Generate ()); //wait for house generation before continuing
            // Players are spawned only after the house exists and before any of the RPCs that
            // collect them.
            networkInit.SpawnPlayers(GlobalData.numberOfInvestigators);
            // Order matters from here on: each peer fills GlobalData with the spawned players
            // before the camera RPC reads GlobalData.GetPlayers, and the calls are issued in that
            // sequence.
            SetupGlobalDataPlayerReferences();
            // Open item locations are found before SpawnItems(16) runs.
            itemSpawner.FindOpenItemLocations();
            itemSpawner.SpawnItems(16);
            SetupControlSchemes();
            SetupMultiplayerCameraConnections();
            SetupHealthHandlerConnections();
            weaponHandler.GiveStartingWeapons();
            minionHandler.Activate();
        }
    }
    public void Activate(){ //make is so that the other things that need to happen after building has finished occur afterwards
        Debug.Log ("State Manager Activated");
        Init();
        Debug.Log ("Calling Game Setup");
        StartCoroutine(GameSetup());
    }
    private void SetupControlSchemes() {
        // RPCMode.All runs the target on every peer, the server included, so server and clients
        // set up control schemes the same way.
        networkView.RPC("InputHandlerSetupControlSchemes", RPCMode.All);
    }
    [RPC]
    private void InputHandlerSetupControlSchemes() {
        inputHandler.SetupControlSchemes();
    }
    private void SetupGlobalDataPlayerReferences() {
        networkView.RPC("GlobalDataRetrievePlayers", RPCMode.All);
    }
    [RPC]
    private void GlobalDataRetrievePlayers() {
        GlobalData.AddPlayers(networkInit.RequestPlayers());
    }
    private void SetupMultiplayerCameraConnections() {
        networkView.RPC("MultiplayerCameraRetrievePlayers", RPCMode.All);
    }
    [RPC]
    private void MultiplayerCameraRetrievePlayers() {
        multiplayerCamera.AssignPlayers(GlobalData.GetPlayers());
    }
    private void SetupHealthHandlerConnections() {
        networkView.RPC("HealthHandlerRetrievePlayers", RPCMode.All);
    }
    [RPC]
    private void HealthHandlerRetrievePlayers() {
        HealthHandler.RetrieveHealths();
    }
    /// <summary>
    /// Yielding null checks the flag once per frame, so the game keeps running while the server
    /// waits.
    /// </summary>
    private IEnumerator ReceiveClientInitConfirmation() {
        while (!clientInitComplete) yield return null;
    }
    private void ConfirmInitCompletion() {
        // RPCMode.Others sends only to the other peers, so the flag is set on the receiving side's
        // copy of this object, not on the client that sends it.
        networkView.RPC("ConfirmInitCompletionInternal", RPCMode.Others);
    }
    [RPC]
    private void ConfirmInitCompletionInternal() {
        clientInitComplete = true;
    }
    
	private GameObject Find(GlobalData.Tags objectTag){
		return GameObject.FindGameObjectWithTag(objectTag.ToString());
	}
    
    /// <summary>
    /// The tag is set to Untagged first so the lookup cannot return this object. Another object
    /// still tagged StateManager is destroyed, then this one takes the tag back.
    /// </summary>
    private void OnLevelWasLoaded() {
        tag = "Untagged";
        GameObject stateManager = GlobalData.Get(GlobalData.Tags.StateManager);
        if (stateManager != null) {
            // DestroyImmediate removes the other object right away, before this one takes the tag
            // back.
            DestroyImmediate(stateManager.gameObject);
        }
        tag = GlobalData.Tags.StateManager.ToString();
    }
}
