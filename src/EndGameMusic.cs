using UnityEngine;

public class EndGameMusic : MonoBehaviour {
	// Use this for initialization
	void Start () {
		// Keeps the ending music playing across the scene change.
		DontDestroyOnLoad(transform.gameObject);
	}
	
	// Update is called once per frame
	void Update () {
	    // Unless the source is already playing on the first frame, the object is destroyed at
	    // once.
	    if(!audio.isPlaying)
		Destroy(gameObject);
	}
}
