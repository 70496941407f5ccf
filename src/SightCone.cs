using UnityEngine;

public class SightCone : MonoBehaviour {

	public Transform player;

	float angle;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	/// <summary>
	/// Orbits the cone about the player's position on the world up axis; deltaAngle is in degrees.
	/// </summary>
	public void RotateSightAngle(float deltaAngle){
		transform.RotateAround (player.position, Vector3.up, deltaAngle);
	}
}
