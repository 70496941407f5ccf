using UnityEngine;

public class DestroyAtStart : MonoBehaviour {
	public bool destructionEnabled;
	// Use this for initialization
	void Start ()
	{
		// Destroys the whole GameObject in Start, but only when the flag is set.
		if(destructionEnabled)
		{
			Destroy(gameObject);
		}
	}
}
