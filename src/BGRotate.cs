using UnityEngine;

public class BGRotate : MonoBehaviour 
{
	public float rotation = 1;
	private Vector3 rVector;
	// Use this for initialization
	void Start () 
	{
		rVector.z = rotation;
	}
	
	// Update is called once per frame
	void Update ()
	{
		// Multiplying by deltaTime makes the value degrees per second around z, whatever the frame
		// rate.
		transform.Rotate(rVector * Time.deltaTime);
	}
}
