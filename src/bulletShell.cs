/*
 * Flings an ejected shell with a random sideways drift and spin that shrink by damping each frame.
 * After a randomised duration it plays the landing sound once and disables itself, which stops
 * Update.
 */
using UnityEngine;

public class bulletShell : MonoBehaviour {
	
	float timer;
	public float timerMax = 1.0f/2.0f;
	
	Vector3 forceDirection;
	Vector3 rotationSpeed;
	
	public float forceFactor = 1.0f;
	public float rotationFactor =1.0f;
	public float damping = 0.9f;
	
	public AudioSource shellSound;
	
	// Use this for initialization
	void Start () {
		
		forceDirection = new Vector3(Random.Range(0.1f,1.0f), 0, Random.Range(0.1f,1.0f))*forceFactor;
		rotationSpeed = new Vector3(0,Random.Range(-1f,1f),0)*rotationFactor;
		// With the default half second, the flight lasts from 0.4 to 0.6 seconds.
		timerMax *= Random.Range(0.8f,1.2f);
	}
	
	// Update is called once per frame
	void Update () {
		
		
		if(timer < timerMax)
		{
			// The movement is applied per frame, not scaled by time.
			transform.Translate(forceDirection);
			transform.Rotate(rotationSpeed);
			
			forceDirection *= damping;
			rotationSpeed *= damping;
			
			timer += Time.deltaTime;
		}else
		{
			shellSound.Play();
			this.enabled = false;
		}
		
	}
}
