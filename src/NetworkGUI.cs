/*
 * Draws an IMGUI debug panel that drives the NetworkInit component, which Start finds by tag.
 * While the toggle is on, the panel shows the peer type and local IP and offers buttons to start a
 * server or connect as a client. Both buttons first destroy CameraDestroyOnStart. A disconnect
 * button appears only for clients. A typed address is held separately and becomes the connection
 * target only when Load New IP is pressed.
 */
using UnityEngine;
 
public class NetworkGUI : MonoBehaviour
{
    public static int numClients = 30;
    public static int listenPort = 25001;
    public static bool useNatPunchthrough = false;

    public NetworkInit networkInit;
    public GameObject CameraDestroyOnStart;

    private string connectionIP = "127.0.0.1";
    private string newIpAddress = string.Empty; 
    public bool guiOn = true;
 
    public void Start () {
        // FindGameObjectWithTag returns null when no object has the tag, and the GetComponent call
        // then throws.
        networkInit = GameObject.FindGameObjectWithTag("NetworkInit").GetComponent<NetworkInit>();
    }
    
    private void OnGUI() {
        // The toggle is drawn outside the guiOn check so that a hidden panel can be shown again.
        // Its label is the current value as text.
        guiOn = GUI.Toggle(new Rect(80, 20, 80, 20), guiOn, guiOn.ToString());

        if(guiOn) {
            GUI.Label(new Rect(0,20,200,20), Network.peerType.ToString());
     
            if (Network.peerType == NetworkPeerType.Client)
                GUI.Label(new Rect(0, 0, 120, 40), "Client");
     
            if(GUI.Button(new Rect(0,50,120,40), "Initialize Server")){
                Destroy(CameraDestroyOnStart);
                networkInit.createServer();
            }
     
            if(GUI.Button(new Rect(0,100,120,40), "Connect as Client")){
                Destroy(CameraDestroyOnStart);
                // The overload that takes an address stores it in NetworkInit's shared static
                // field before connecting.
                networkInit.connectClient(connectionIP);
            }
     
            if (Network.peerType == NetworkPeerType.Client) {
                if(GUI.Button(new Rect(0,150,120,40), "Disconnect from Server")){
                    Network.Disconnect();
                }
            }
            
            GUI.Label(new Rect(0,200,120,40), Network.player.ipAddress);
            
            newIpAddress = GUI.TextField(new Rect(0,250,120,40), newIpAddress);
                       
            if(GUI.Button(new Rect(0,300,120,40), "Load New IP")){
                connectionIP = newIpAddress;
            }  
            // Shows the address the next client connect will use, which can differ from the text
            // field until Load New IP is pressed.
            GUI.Label(new Rect(0,350,120,40), connectionIP);  
        }
    }
}
