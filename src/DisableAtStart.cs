using UnityEngine;

public class DisableAtStart : MonoBehaviour {
	// Use this for initialization
	void Start () {
		// Start runs once, so the object stays inactive until something reactivates it.
		gameObject.SetActive(false);
	}
}
