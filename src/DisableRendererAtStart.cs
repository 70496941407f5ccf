using UnityEngine;

public class DisableRendererAtStart : MonoBehaviour {

	// Use this for initialization
	void Start () {
		// Hides only the renderer. The object and its scripts keep running.
		renderer.enabled = false;
	}
}
