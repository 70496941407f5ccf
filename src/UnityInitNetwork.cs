/*
 * Legacy Unity networking implementation of InitNetwork that finds hosts through the master
 * server. A client calls RequestHosts, then runs PollForHosts as a coroutine until the host list
 * arrives or the timeout sets connectionTimeoutOccurred. After that, ConnectClient joins the host
 * at connectHostIndex. A server calls CreateServer, and ServerEstablished becomes true only after
 * OnServerInitialized and a successful registration event have both arrived. Unity delivers
 * network messages with typed arguments, so private methods receive them and pass them as object
 * to the public overrides.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class UnityInitNetwork : InitNetwork {

    /// <summary>
    /// Created in Init, so Init must run before any connection callback adds to or removes from it.
    /// </summary>
    private List<NetworkPlayer> connectedPlayers;
    private HostData[] hosts;
    private int connectHostIndex;

    public override void Init(NetworkRoot netRoot) {
        base.Init(netRoot);
        connectedPlayers = new List<NetworkPlayer>();
    }

    public override void ConnectClient() {
        // hosts is set only by a PollForHosts run that found hosts, so this call needs one to have
        // finished first.
        Network.Connect(hosts[connectHostIndex]);
    }

    public override void ConnectClient(string ipAddress) {
    }

    public override void DisconnectClient() {
        Network.Disconnect();
    }

    public override void RequestHosts() {
        // The old list is cleared first, so polling cannot return hosts from an earlier request.
        MasterServer.ClearHostList();
        MasterServer.RequestHostList(gameType);
    }

    public override IEnumerator PollForHosts(float timeoutLength) {
        float timer = 0;
        HostData[] tempHosts = new HostData[0];
        // Polls once per frame and adds that frame's deltaTime to the timer. With a timeout of 5,
        // polls that stay empty past 5 seconds set the timeout flag and stop, and hosts is left
        // unchanged.
        while(tempHosts.Length == 0) {
            tempHosts = MasterServer.PollHostList();
            timer += Time.deltaTime;
            if(tempHosts.Length == 0 && timer > timeoutLength) {
                connectionTimeoutOccurred = true;
                yield break;
            }
            yield return null;
            
        }
        // hosts is replaced only when the list is not empty.
        this.hosts = tempHosts;
    }

    public override void CreateServer() {
        bool useNat = !Network.HavePublicAddress();
        // connections, listenPort, gameType, roomName and roomComment come from the InitNetwork
        // base class. NAT is used when there is no public address.
        Network.InitializeServer(connections, listenPort, useNat);

        MasterServer.RegisterHost(gameType, roomName, roomComment);

        // Registration is only requested here. The flag becomes true when OnMasterServerEvent
        // reports RegistrationSucceeded.
        serverRegisteredWithMasterServer = false;
    }

    public override void DestroyServer() {
        Network.Disconnect();
        // Clears every server flag and the player list, so ServerEstablished returns false until a
        // new server is created and registered again.
        serverInitialized = false;
        MasterServer.UnregisterHost();
        connectedPlayers.Clear();
        serverRegisteredWithMasterServer = false;
    }

    private void OnFailedToConnect(NetworkConnectionError networkConnectionError) {
        Debug.Log(networkConnectionError.ToString());
    }

    public override void OnFailedToConnect(object networkConnectionError) {
    }

    private void OnPlayerConnected(NetworkPlayer networkPlayer) {
        // Unity calls the typed private handlers. Each one boxes its argument and forwards it to
        // the override, where the shared logic lives.
        OnPlayerConnected((object)networkPlayer);
    }

    public override void OnPlayerConnected(object networkPlayer) {
        connectedPlayers.Add((NetworkPlayer)networkPlayer);
    }

    private void OnPlayerDisconnected(NetworkPlayer networkPlayer) {
        OnPlayerDisconnected((object)networkPlayer);
    }

    public override void OnPlayerDisconnected(object networkPlayer) {
        connectedPlayers.Remove((NetworkPlayer)networkPlayer);
    }

    public override void OnServerInitialized() {
        serverInitialized = true;
    }

    public override void OnConnectedToServer() {
        connectedToHost = true;
    }

    private void OnDisconnectedFromServer(NetworkDisconnection info) {
        OnDisconnectedFromServer((object)info);
    }

    public override void OnDisconnectedFromServer(object networkDisconnection) {
        Debug.Log(((NetworkDisconnection)networkDisconnection).ToString());
        connectedToHost = false;
    }

    private void OnMasterServerEvent(MasterServerEvent masterServerEvent) {
        OnMasterServerEvent((object)masterServerEvent);
    }

    public override void OnMasterServerEvent(object masterServerEvent) {
        // Only RegistrationSucceeded sets the flag. Other master server events leave it as it was.
        if((MasterServerEvent)masterServerEvent == MasterServerEvent.RegistrationSucceeded) {
            serverRegisteredWithMasterServer = true;
        }
    }

    #region Handle Connection Status

    public override bool ClientIsConnected() {
        return false;
    }


    public override bool ConnectedToServer() {
        return connectedToHost;
    }

    public override bool ServerEstablished() {
        // Both conditions are needed: the local server must be running and the master server must
        // have confirmed registration.
        return (serverInitialized && serverRegisteredWithMasterServer);
    }

    #endregion

    public override string GetIp() {
        return string.Empty;
    }
}
