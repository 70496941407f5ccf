using UnityEngine;

/// <summary>
/// Both callbacks are empty, so this component currently has no effect.
/// </summary>
public class PlayerSelect : MonoBehaviour {
	// Use this for initialization
	void Start()
	{
	}
	
	// Update is called once per frame
	void Update()
	{
	}
}
