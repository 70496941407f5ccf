using UnityEngine;

public class floorBloodSplater : MonoBehaviour {
	
	public MultiplayerCamera initilizaedCamera;
	
	public GameObject bloodSplaterPlane;
	
	 bool setUp = false;
	
	// Use this for initialization
	void Awake () {
		
		// Hidden in Awake so the plane is never shown before the camera is ready.
		bloodSplaterPlane.SetActive(false);
		
	}
	
	// Update is called once per frame
	void Update () {
		
		// setUp makes the activation happen only once.
		if(!setUp && initilizaedCamera.Initilizied)
		{
			bloodSplaterPlane.SetActive(true);
			setUp = true;
		}
		
	}
}
