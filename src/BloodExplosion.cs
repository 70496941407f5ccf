/*
 * Spawns numberOfSplaters blood copies here on start, each turned to a random yaw; zero or less
 * spawns none.
 */
using UnityEngine;

public class BloodExplosion : MonoBehaviour {
	
	public GameObject blood;
	public int numberOfSplaters;
	// Use this for initialization
	void Start () {
		
		for( int i = 0; i < numberOfSplaters; i++ )
		{
			Instantiate(blood,transform.position,Quaternion.Euler(0,Random.Range(0,360),0));
		}
	}
	
}
