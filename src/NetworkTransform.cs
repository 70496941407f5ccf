/*
 * Moves a networked object with the Horizontal and Vertical axes on the owning peer and keeps
 * other peers' copies in place. When the network view's state synchronization is on,
 * OnSerializeNetworkView carries the position. When it is off, setPosition RPCs carry it. Awake
 * disables the component on non-owners, so Update runs only where networkView.isMine.
 */
using UnityEngine;
 
public class NetworkTransform : MonoBehaviour
{
    public float minimumMovement = .05f;
    public Vector3 lastPosition;
 
    void Start()
    {
 
    }
 
    void Update()
    {
        if (networkView.isMine)
        {
            Vector3 inputVec = new Vector3(Input.GetAxis("Horizontal"), 0, Input.GetAxis("Vertical"));
            float speed = 5.0f;
            // Moves 5 units per second along the input, in the object's local space because
            // Translate defaults to Space.Self.
            transform.Translate(speed * inputVec * Time.deltaTime);
        }
 
        if (networkView.stateSynchronization == NetworkStateSynchronization.Off)
        {
            // Sends only after moving at least minimumMovement from the last position sent. With
            // the default 0.05, drifts of 0.03 send nothing until they add up to 0.05.
            if (Vector3.Distance(transform.position, lastPosition) >= minimumMovement) {
                lastPosition = transform.position;
                networkView.RPC("setPosition", RPCMode.Others, transform.position);   
            }
        }
    }
 
    void Awake()
    {
        if (!networkView.isMine)
            enabled = false;
    }
 
    void OnSerializeNetworkView(BitStream stream, NetworkMessageInfo info)
    {
        // The writing side puts its position into the stream, and the reading side replaces its
        // own position with the value received.
        if (stream.isWriting)
        {
            Vector3 newPos = transform.position;
            stream.Serialize(ref newPos);
        }
        else
        {
            Vector3 newPos = Vector3.zero;
            stream.Serialize(ref newPos);
            transform.position = newPos;
        }
    }
 
    [RPC]
    void setPosition(Vector3 newPosition)
    {
        transform.position = newPosition;
    }
}
