/*
 * Acts as a lobby and session controller that survives scene loads. It starts or joins a legacy
 * Unity network game, mirrors both sides' ready flags, and spawns the investigators and the
 * monster on every peer through RPCs. Peers share nextPlayerId through buffered RPCs: the server
 * sends it to each new connection and rebroadcasts it each time a spawn advances it. Spawn
 * positions and playerOrder must be set before SpawnPlayers, because spawning reads both. On a
 * return to level 0, OnLevelWasLoaded destroys another NetworkInit-tagged object and resets the
 * session state.
 */
using UnityEngine;
using System.Collections.Generic;

public class NetworkInit : MonoBehaviour
{
    /// <summary>
    /// createServer allows numClients * 3 connections, which is 90 with the default of 30.
    /// </summary>
    public static int numClients = 30;
    public static int listenPort = 25005;
    public static bool useNatPunchthrough = false;

    public Transform[] playerPrefab = null;
    public Transform[] monsterPrefabs = null;
    public int monsterPrefabToUse = 0;
    /// <summary>
    /// Chosen from monsterPrefabs in Start and replaced by SetMonsterInternal. Both spawn paths and
    /// the monster location lookup read it.
    /// </summary>
    private Transform monsterPrefab;
    public Vector3 spawnLocation;
    /// <summary>
    /// Keyed by entries of playerIds, with playerIds[4] holding the monster position. It stays null
    /// until setSpawnPositions runs, so spawning before then throws.
    /// </summary>
    public Dictionary<string, Vector3> spawnLocations = null;
    public Material[] playerMaterials;
    public Vector3[] spawnLocationsArray;
    /// <summary>
    /// A numeric player id indexes this array, and the string found there is the id given to the
    /// spawned Player.
    /// </summary>
    public string[] playerIds = { "p1", "p2", "p3", "p4", "p5" };
    /// <summary>
    /// Indexed by numeric player id. Start sizes it to investigators plus one, and
    /// AdjustLengthOfPlayersListInternal resizes it. For example, four investigators give five
    /// slots: ids 0 to 3 for investigators and 4 for the monster when spawning starts at 0.
    /// </summary>
    public Player[] players;
    /// <summary>
    /// Numeric id for the next spawn. Only the server advances it, clients receive it through
    /// setInitInfo and alertNextPlayerId, and every level load resets it to 0.
    /// </summary>
    public int nextPlayerId = 0;
    public NetworkViewID lastSpawnedPlayerNetworkID;
    public bool serverConnectionComplete = false;
    public bool networkInitDone = false;
    public GameObject CameraForClearingScreenBuffer;

    public GameObject dataPackagePrefab;
    private DataPackageForGame dataPackage;

    public bool usingWiimote = true;

    public CharacterSelectGUI.CharacterName[] playerOrder;

    public CharacterSelectGUI lobbyGUI;

    private string newIpAddress = string.Empty;

    /// <summary>
    /// Keeps its starting value of 99 until the first level load overwrites it. OnLevelWasLoaded
    /// uses this to tell that first load apart from later ones.
    /// </summary>
    public int lastLevelId = 99;
    public string mainGameLevel = "NetworkedLevelGenerationTesting";

    private bool serverReady = false;
    private bool clientReady = false;
    private bool connectionEstablished = false;
    private bool gameStarted = false;

    /// <summary>
    /// Static, so every instance and both connectClient overloads share one target address.
    /// </summary>
    private static string connectionIP = "127.0.0.1";


    #region Local Server and Client Connection Methods

    void OnServerInitialized() {
        Destroy(CameraForClearingScreenBuffer);
    }

    void OnPlayerConnected() {
        Destroy(CameraForClearingScreenBuffer);
        Debug.Log("Player Connected");
        // Buffered RPCs to the other peers are replayed to peers that connect later, so each new
        // client learns the id counter as it stood at that moment and gets its connection
        // confirmed.
        networkView.RPC("setInitInfo", RPCMode.OthersBuffered, nextPlayerId); 
        networkView.RPC("InformClientConnectionSuccessful", RPCMode.OthersBuffered);
    }

    [RPC]
    void InformClientConnectionSuccessful() {
        connectionEstablished = true;
    }

    #endregion

    #region Initial Setup

    public void Start()
    {
        players = new Player[GlobalData.numberOfInvestigators + 1];

        Debug.Log("Players list was made with length of" + (GlobalData.numberOfInvestigators + 1));

        // monsterPrefabToUse must be a valid index into monsterPrefabs, or Start throws here.
        monsterPrefab = monsterPrefabs[monsterPrefabToUse];

        // Keeping this object across scenes is what lets OnLevelWasLoaded run on it and reset
        // state between games.
        DontDestroyOnLoad(this);

        DataPackageInit();
    }

    private void DataPackageInit() {
        // The prefab must carry a DataPackageForGame component. dataPackage is null otherwise, and
        // StartGameAsServer then throws.
        GameObject dataPackageObject = Instantiate(dataPackagePrefab) as GameObject;
        dataPackageObject.name = "DataPackageForGame";

        dataPackage = dataPackageObject.GetComponent<DataPackageForGame>();
    }

    #endregion  

    #region Server Game Management

    public void ServerStartGame() {
        Debug.Log("Tell Server to Start Game");

        // The calling peer marks the game as started and asks the other peers to run
        // StartGameAsServer. It does not run that method itself, and the flag blocks a second
        // request.
        if (!gameStarted) {
            gameStarted = true;
            networkView.RPC("ClientCallToStartGame", RPCMode.Others);
        }
    }

    [RPC]
    public void ClientCallToStartGame() {
        Debug.Log("Received Client Call to Begin Game");
        StartGameAsServer();
    }

    public void StartGameAsServer() {

        // Each peer runs this body once until OnLevelWasLoaded clears gameStarted. On the peer
        // that called ServerStartGame, the flag is already set, so the call does nothing there.
        if (!gameStarted) {

            gameStarted = true;

            // Lobby data is synced on every peer before the data package is told the game started
            // and before the level load message goes out.
            SyncKeyInfoBetweenClientAndServer();

            dataPackage.GameStartedAsServer();

            if (mainGameLevel != null) {
                dataPackage.SendClientLoadLevelMessage(mainGameLevel);
            }
        }
    }

    public void SyncKeyInfoBetweenClientAndServer() {
        // RPCMode.All also runs the method on this peer, so the local lobby takes part in the
        // sync.
        networkView.RPC("SyncKeyInfoBetweenClientAndServerInternal", RPCMode.All);
    }

    [RPC]
    private void SyncKeyInfoBetweenClientAndServerInternal() {
        lobbyGUI.SyncKeyInfo();
    }

    #endregion

    #region Server Creation, Destruction, and Client Connection

    public void createServer()
    {
        // NAT punchthrough is used only when the machine has no public address.
        useNatPunchthrough = !Network.HavePublicAddress();

        // Starting a server is skipped while this peer is already a server or a client.
        if (!Network.isServer && !Network.isClient)
            Network.InitializeServer(numClients * 3, listenPort, useNatPunchthrough);
    }

    public void destroyServer()
    {
        serverReady = false;
        clientReady = false;

        Network.Disconnect();
    }

    public void connectClient()
    {
        // Connects to the shared static address on this class's listenPort.
        Network.Connect(connectionIP, listenPort);
    }

    public void connectClient(string ipAddress) {
        // The address is stored first, because the parameterless connectClient reads only the
        // stored value.
        setConnectionIP(ipAddress);
        connectClient();
    }

    public void disconnectClient() {
        serverReady = false;
        clientReady = false;

        Network.Disconnect();
    }

    #endregion

    #region Misc IP Methods and Player Check Methods

    public void setConnectionIP(string ip)
    {
        connectionIP = ip;
    }

    public string getIP() {
        return Network.player.ipAddress;
    }


    #endregion

    #region Player/Monster Instantiation

    public void SpawnInvestigators(int numInvestigators) {
        // playerOrder, playerPrefab and playerIds each need at least numInvestigators entries, and
        // spawnLocations needs their keys. The character id chooses the prefab on the receiving
        // side, but the rotation comes from playerPrefab at slot i.
        for (int i = 0; i < numInvestigators; i++) {
            NetworkViewID viewID = Network.AllocateViewID();
            // The player id sent is nextPlayerId as it stands at send time. On the server,
            // SpawnEntity advances it.
            networkView.RPC("SpawnPlayer", RPCMode.All, (int)playerOrder[i], nextPlayerId, viewID, spawnLocations[playerIds[i]], playerPrefab[i].rotation, true);
        }
    }

    [RPC]
    private void SpawnPlayer(int characterId, int playerId, NetworkViewID viewID, Vector3 location, Quaternion rotation, bool serverControlled) {
        // The id arrives over the network, so the receiver checks it before indexing playerPrefab
        // and ignores bad values.
        if (characterId < 0 || characterId >= playerPrefab.Length) {
            Debug.LogWarning("Ignoring spawn request with out of range character id: " + characterId);
            return;
        }
        SpawnEntity(playerPrefab[characterId].gameObject, playerId, viewID, location, rotation, serverControlled);
    }

    public void SpawnMonster() {
        NetworkViewID viewID = Network.AllocateViewID();

        // The monster spawns at the position stored under playerIds[4] and is sent with
        // serverControlled false, while investigators are sent with true.
        networkView.RPC("SpawnMonsterInternal", RPCMode.All, nextPlayerId, viewID, spawnLocations[playerIds[4]], monsterPrefab.rotation, false);
    }

    [RPC]
    private void SpawnMonsterInternal(int playerId, NetworkViewID viewID, Vector3 location, Quaternion rotation, bool serverControlled) {
        Player entity = SpawnEntity(monsterPrefab.gameObject, playerId, viewID, location, rotation, serverControlled);
        // SpawnEntity returns null when it rejected the id. In that case no monster flag is set.
        if (entity != null)
            entity.isMonster = true;
    }

    private Player SpawnEntity(GameObject prefab, int id, NetworkViewID viewID, Vector3 location, Quaternion rotation, bool serverControlled) {
        // Both arrays bound the id. For example, after the players list is resized to 3, id 3 is
        // rejected even though playerIds has five entries.
        if (id < 0 || id >= playerIds.Length || id >= players.Length) {
            Debug.LogWarning("Ignoring spawn request with out of range player id: " + id);
            return null;
        }

        Transform theObject = ((GameObject)Instantiate(prefab, location, rotation)).transform;

        Player player = theObject.GetComponent<Player>();
        // Init runs before the id, view and control assignments, which follow in this order.
        player.Init();
        player.AssignPlayerId(playerIds[id]);
        player.AssignViewId(viewID);
        player.AssignNetworkControl(serverControlled);

        // Overwrites any earlier Player stored under the same id.
        players[id] = player;

        // Only the server counts. Its increment RPC updates the other peers, so they do not
        // advance the id a second time.
        if (Network.isServer)
            incrementPlayerId();

        return player;
    }

    [RPC]
    private void ClientSpawnMonster() {
        // Only clients act on this RPC. spawnMonsterPlayer then creates the monster through
        // Network.Instantiate in group 0 and advances the id.
        if (Network.isClient) {
            spawnMonsterPlayer();
        }
    }

    private void spawnMonsterPlayer() {
        Network.Instantiate(monsterPrefab, spawnLocations[playerIds[4]], monsterPrefab.rotation, 0);
        incrementPlayerId();
    }

    public void SpawnPlayers(int numInvestigators) {
        // Investigators are spawned before the monster, so the monster takes the id that follows
        // the last investigator.
        SpawnInvestigators(numInvestigators);
        SpawnMonster();
    }

    #endregion

    #region Player ID Accessors

    public Player[] RequestPlayers() {
        // Returns the live array itself, so callers see later slot writes. A reference held across
        // AdjustLengthOfPlayersListInternal becomes stale.
        return players;
    }

    #endregion

    #region Incremeters

    [RPC]
    protected void alertNextPlayerId(int incomingPlayerId) {
        // Overwrites the counter rather than adding to it, so the last value received wins.
        nextPlayerId = incomingPlayerId;
        Debug.Log("next player id set to: " + incomingPlayerId);
    }

    public string getNextPlayerId() {
        // Throws once nextPlayerId reaches playerIds.Length, for example after five spawns with
        // the default ids.
        return playerIds[nextPlayerId];
    }

    public void incrementPlayerId() {
        nextPlayerId = nextPlayerId + 1;
        Debug.Log("Player ID num incremented to: " + nextPlayerId);
        // Buffered, so a peer that joins later replays every update in order and ends with the
        // latest value.
        networkView.RPC("alertNextPlayerId", RPCMode.OthersBuffered, nextPlayerId);
    }

    #endregion        

    public void setSpawnPositions(Vector3[] positions) {

        // Restores the default ids if the array was cleared, because the dictionary keys come from
        // it.
        if (playerIds == null) {
            playerIds = new string[] { "p1", "p2", "p3", "p4", "p5" };
        }

        // A new dictionary drops all earlier positions. Each positions[i] is stored under
        // playerIds[i].
        spawnLocations = new Dictionary<string, Vector3>();
        for (int i = 0; i < positions.Length; i++) {
            spawnLocations[playerIds[i]] = positions[i];
        }
    }

    public void setLocalSpawnPositions(Vector3[] playerPositions, Vector3 monsterPosition) {
        setSpawnPositions(playerPositions);
        // The monster position is written under playerIds[4], replacing any fifth player position
        // given above.
        spawnLocations[playerIds[4]] = monsterPosition;
    }

    [RPC]
    private void ClientSetSpawnPositions(Vector3 p1Position, Vector3 p2Position, Vector3 p3Position, Vector3 p4Position, Vector3 monsterPosition) {
        // The four separate values are packed back into an array to reuse the local setter.
        setLocalSpawnPositions(new Vector3[] { p1Position, p2Position, p3Position, p4Position }, monsterPosition);
        Debug.Log("Client has received spawn locations from server and set them locally");
    }

    public void setSpawnPositions(Vector3[] playerPositions, Vector3 monsterPosition) {

        Debug.Log("Network Init is syncing spawn locations across client and server");

        setLocalSpawnPositions(playerPositions, monsterPosition);

        // The sender has already set its own positions, so only the other peers need the RPC. An
        // RPC carries no arrays, so the four player positions go one by one.
        networkView.RPC("ClientSetSpawnPositions", RPCMode.Others, playerPositions[0], playerPositions[1], playerPositions[2], playerPositions[3], monsterPosition);
    }

 
    #region Heartbeat Methods

    [RPC]
    public void setInitInfo(int incomingPlayerId) {
        // The server sends this on connect, so a client that receives it knows the current id
        // counter and that the handshake finished.
        nextPlayerId = incomingPlayerId;
        serverConnectionComplete = true;
    }
    
    #endregion

    #region Level Handling Methods/Systems

    public void OnLevelWasLoaded(int level) {     
        Debug.Log("Loading Level in networkingInit : Level: " + level);
        // Runs only when level 0 loads after an earlier load has replaced the 99 starting value.
        if(level == 0 && lastLevelId != 99) {
            // This object is untagged during the lookup so that only another object tagged
            // NetworkInit is found and destroyed. The tag is then restored.
            this.tag = "Untagged";
            GameObject networkingInit = GlobalData.Get(GlobalData.Tags.NetworkInit);
            if(networkingInit != null) {
                // DestroyImmediate removes the other object at once instead of at the end of the
                // frame, before this object's tag is restored.
                DestroyImmediate(networkingInit);
            }
            this.tag = GlobalData.Tags.NetworkInit.ToString();
            Network.Disconnect();
        }

        // Every load gets a fresh data package, and the flags are cleared so a new game can start
        // and ids begin again at 0.
        DataPackageInit();
        gameStarted = false;
        connectionEstablished = false;
        nextPlayerId = 0;
        lastLevelId = level;
        
    }
    #endregion

    public void SetMonster(int index) {
        // Sent to all peers so that each one spawns the same monster prefab.
        networkView.RPC("SetMonsterInternal", RPCMode.All, index);
    }

    [RPC]
    public void SetMonsterInternal(int index) {
        // The index arrives over the network, so it is checked before it replaces monsterPrefab.
        if (index < 0 || index >= monsterPrefabs.Length) {
            Debug.LogWarning("Ignoring out of range monster index: " + index);
            return;
        }
        monsterPrefab = monsterPrefabs[index];
        GlobalData.SetMonster(monsterPrefab.gameObject);
    }

    public void AdjustLengthOfPlayersList(int newLength) {
        networkView.RPC("AdjustLengthOfPlayersListInternal", RPCMode.All, newLength );
    }

    [RPC]
    private void AdjustLengthOfPlayersListInternal(int newLength) {
        // Valid lengths run from 1 to playerIds.Length. For example, 3 gives a players array of
        // length 3 and tells GlobalData there are 2 investigators.
        if (newLength < 1 || newLength > playerIds.Length) {
            Debug.LogWarning("Ignoring out of range players list length: " + newLength);
            return;
        }
        // A new array drops every Player stored earlier.
        players = new Player[newLength];
        GlobalData.SetNumberOfInvestigators(newLength - 1);
        Debug.Log("@@@@@@@ Players list was adjusted with length of " + newLength);
    }

    public void SetPlayerOrder(CharacterSelectGUI.CharacterName[] selectedChars) {
        // Stores the caller's array itself, so later changes to it affect which characters
        // SpawnInvestigators sends.
        playerOrder = selectedChars;
    }

    public void ServerConfirmedReady() {
        // The ready flags are set through RPCs to all peers, so each peer holds the same
        // serverReady and clientReady values.
        networkView.RPC("ServerConfirmedReadyInternal", RPCMode.All);
    }

    [RPC]
    private void ServerConfirmedReadyInternal() {
        serverReady = true;
    }

    public void ServerUnconfirmed() {
        networkView.RPC("ServerUnconfirmedInternal", RPCMode.All);
    }

    [RPC]
    private void ServerUnconfirmedInternal() {
        serverReady = false;
    }

    public void ClientConfirmedReady() {
        networkView.RPC("ClientConfirmedReadyInternal", RPCMode.All);
    }

    [RPC]
    private void ClientConfirmedReadyInternal() {
        clientReady = true;
    }

    public void ClientUnconfirmed() {
        networkView.RPC("ClientUnconfirmedInternal", RPCMode.All);
    }

    [RPC]
    private void ClientUnconfirmedInternal() {
        clientReady = false;
    }

    #region Connection Status Tracking

    public bool MonsterIsReady() {
        // The client's ready flag is reported as the monster's readiness, and the server's flag as
        // the investigators' readiness.
        return clientReady;
    }

    public bool InvestigatorsAreReady() {
        return serverReady;
    }

    public bool ServerNotEstablished() {
        return !Network.isServer;
    }

    public bool ConnectedToServer() {
        return Network.isClient;
    }

    public bool ClientIsConnected() {
        // True only on a server with at least one open connection.
        return (Network.isServer && Network.connections.Length > 0);
    }

    public bool ConnectionConfirmedByServer() {
        return connectionEstablished;
    }

    public void ResetConnectionStatus() {
        serverReady = false;
        clientReady = false;
    }

    /// <summary>
    /// A failed connect clears the server ready flag and the server's confirmation, so the lobby
    /// shows no connection.
    /// </summary>
    void OnFailedToConnect(NetworkConnectionError error) {
        Debug.Log("Caught failed connection attempt");
        serverReady = false;
        connectionEstablished = false;
    }

    void OnPlayerDisconnected() {
        clientReady = false;
        connectionEstablished = false;
    }
    #endregion
}
