using UnityEngine;

public class ParticleSystemKiller : MonoBehaviour {
	ParticleSystem particleGen;
	// Use this for initialization
	void Start () {
		particleGen = GetComponent<ParticleSystem>();
	}
	
	// Update is called once per frame
	void Update () {
		// Destroys the object once the system reports stopped; a looping system only stops if
		// something calls Stop.
		if (particleGen.isStopped)
			Destroy(gameObject);
	}
}
