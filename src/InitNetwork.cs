using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public abstract class InitNetwork : MonoBehaviour {
	// Reference to the NetworkRoot
	protected NetworkRoot networkRoot;

	protected string connectionIp;

	/// <summary>
	/// At most 8 other peers.
	/// </summary>
	protected int connections = 8;           // The maximum number of other players you can be connected to
	/// <summary>
	/// Default listening port; every peer uses this same port.
	/// </summary>
	protected int listenPort = 25002;       // The port that you'll be listenning on - all the systems that you connect to
	                            			// will use this same one to communicate with you.
	protected int listenPortStart; //  => These are the ports between which the server will randomly choose
	/// <summary>
	/// Both bounds default to 0 until a subclass sets them.
	/// </summary>
	protected int listenPortEnd;   //    an available port to listen on

	protected bool useProxy = false;           // proxy not currently used (might not use this)
	protected bool useNatPunchthrough = false; // punch not currently used (might not use this)

	protected bool serverReady = false; // Indicates if server is ready to start game
	protected bool allClientsReady = false; // All players ready
	protected bool connectedToHost = false; // Server is connected to a client
	protected bool connectionTimeoutOccurred = false; // Connection timeout
	protected bool serverInitialized = false;

	// Name of the game server version
	protected string gameType;

	// The name of your 'room' so you can tell them apart from other games
	protected string roomName;

	// Comments to the room, more could be added if needed
	protected string roomComment;

	// Are we using the Master Server
	protected bool serverRegisteredWithMasterServer = false;

	/// <summary>
	/// networkRoot stays null until this runs.
	/// </summary>
	public virtual void Init(NetworkRoot netRoot)
	{
		networkRoot = netRoot;
	}

	/// <summary>
	/// Stores the address as given; the ConnectClient overloads use it.
	/// </summary>
	public virtual void SetConnectionIp(string ipAddress)
	{
		connectionIp = ipAddress;
	}

	/*
	 * called by the host to connect to the local address
	 */
	public abstract void ConnectClient();

	/*
	 * connects a client to the address of the host IP
	 */
	public abstract void ConnectClient(string ipAddress);

	/*
	 * this is called by the client in order to disconnect from a host
	 */
	public abstract void DisconnectClient();


	public abstract void RequestHosts();
	/// <summary>
	/// Returns an IEnumerator so it can run as a coroutine and wait up to timeoutLength.
	/// </summary>
	public abstract IEnumerator PollForHosts(float timeoutLength);

	/*
	 * This is called by the host in order to create the game that the client will connect to.
	 * This includes creation of the server obviously, but also will trigger things like registering
	 * the server on the master server so other clients know about it, and it will trigger the spawning
	 * of the client's physical game object.
	 */
	public abstract void CreateServer();
	public abstract void DestroyServer();


	/// <summary>
	/// These names match Unity's network messages sent to a MonoBehaviour.
	/// </summary>
	public abstract void OnConnectedToServer();
	public abstract void OnDisconnectedFromServer(object networkDisconnection);
	public abstract void OnServerInitialized();
	public abstract void OnPlayerConnected(object networkPlayer);
	public abstract void OnPlayerDisconnected(object networkPlayer);
	public abstract void OnFailedToConnect(object networkConnectionError);
	public abstract void OnMasterServerEvent(object masterServerEvent);

	public abstract string GetIp();

	/// <summary>
	/// ServerEstablished, ConnectedToServer and ClientIsConnected are separate checks.
	/// </summary>
	public abstract bool ServerEstablished();
	public abstract bool ConnectedToServer();
	public abstract bool ClientIsConnected();
}
