using UnityEngine;

public class monsterVision : MonoBehaviour {

	public GameObject monsterLight;
	
	// Use this for initialization
	void Start () 
	{
		// Turned on only on clients; on the server the light keeps its scene setting.
		if(Network.isClient)
		{
			monsterLight.SetActive(true);
		}
	}
	
	// Update is called once per frame
	void Update () 
	{	
	}
}
