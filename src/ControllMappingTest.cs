/*
 * Spawns a test prefab at this object's position whenever the fire, interact or special input axis
 * reads 1. The fire axis also asks the main camera's GuideArrows to add an arrow for this object.
 */
using UnityEngine;

public class ControllMappingTest : MonoBehaviour {
	public string fireButton;
	public string interactButton;
	public string specialButton;
	
	public GameObject fireTest;
	public GameObject interactTest;
	public GameObject specialTest;
	
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		// Only an exact reading of 1 counts, so a half-pressed analog axis spawns nothing, and a
		// held button spawns a copy every frame.
		if(Input.GetAxis(fireButton) == 1) {
			Instantiate(fireTest, transform.position, Quaternion.identity);
			Camera.main.GetComponent<GuideArrows>().AddArrow(this.gameObject);
		}
		if(Input.GetAxis(interactButton) == 1) {
			Instantiate(interactTest, transform.position, Quaternion.identity);
		}
		if(Input.GetAxis(specialButton) == 1) {
			Instantiate(specialTest, transform.position, Quaternion.identity);
		}
	}
}
