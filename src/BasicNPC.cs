/*
 * Enemy with hit points. Each WeaponHit message spawns splater with the hit's rotation and removes
 * one hp, and below 1 hp Update sends a Die RPC that destroys the object on all peers.
 */
using UnityEngine;
using System.Collections;

public class BasicNPC : MonoBehaviour {
	
	public GameObject splater;
	
    private Vector3 destination;

   	public int hp = 5;

	void Start () {
	}
	
	void Update () {
		if(hp < 1){
			networkView.RPC("Die", RPCMode.All);
		}
	}

    void WeaponHit(Hashtable hitInfo)
    {
		Instantiate(splater, transform.position, (Quaternion)hitInfo["rotation"]);
		hp -= 1;
    }
	    
    [RPC]
    public void Die()
    {
       Destroy(gameObject);
    }
}
