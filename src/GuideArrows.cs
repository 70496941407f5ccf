using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Keeps one arrow per target. arrows[i] belongs to targets[i], so both lists must always gain and
/// lose entries together at the same index.
/// </summary>
public class GuideArrows : MonoBehaviour {

	public Camera cam;
	public List<GameObject> targets;
	public Color[] targetColors;
	public GameObject arrow;

	public bool ArrowsInitilized;

	private List<GameObject> arrows;
	private Vector3 position;
	private Vector3 rotation;

	void Start () {
		if (targets == null) {
			targets = new List<GameObject>();
		}
		ArrowSetup();
	}

	//POSITION ARROWS ABOVE TARGETS
	//____________________________________________________________________________
	void Update () {

		// Loops over arrows, not targets. A target added straight to the public list after Start
		// gets no arrow, and every target must stay alive until RemoveArrow is called for it.
		for (int i=0; i < arrows.Count; i++) {

			position = targets[i].transform.position;
			arrows[i].transform.LookAt(position);
			PointTowardTarget(i);

			if (TargetIsOnScreen(position)) {

				//offset position to so models of bases/players are at center of arrow
				position.x += 0.5f;
				position.z += 0.5f;

			} else {
				position = PositionOnEdgeOfScreen(position);
			}

			//set arrow fixed height above screen
			position.y = 5 + i;

			arrows[i].transform.position = position;
		}
	}
	//____________________________________________________________________________


	//INSTANTIATE ARROWS
	//____________________________________________________________________________
	private void ArrowSetup() {

		arrows = new List<GameObject>();

		for (int i=0; i < targets.Count; i++) {
			arrows.Add(Instantiate(arrow, Vector3.zero, Quaternion.identity) as GameObject);
			// targetColors needs at least as many entries as targets has at Start, or this index
			// goes out of range.
			arrows[i].renderer.material.color = targetColors[i];
		}

		ArrowsInitilized = true;

	}
	//____________________________________________________________________________


	//CHECKS IF TARGET IS IN CAM VIEW
	//____________________________________________________________________________
	private bool TargetIsOnScreen (Vector3 pos) {

		pos = cam.WorldToViewportPoint(pos);

		// A target within 5% of any viewport edge counts as off screen. This matches the clamp in
		// PositionOnEdgeOfScreen.
		if (pos.x >= 0.05f && pos.x <= 0.95f && pos.y >= 0.05f && pos.y <= 0.95f) {
			return true;
		} 

		return false;
	}
	//____________________________________________________________________________


	//POINTS ARROW TOWARD THE TARGET
	//____________________________________________________________________________
	private void PointTowardTarget (int index) {
		// Keeps only the yaw from LookAt, so the arrow stays level.
		rotation = arrows[index].transform.rotation.eulerAngles;
		rotation.x = 0f;
		rotation.z = 0f;
		arrows[index].transform.eulerAngles = rotation;
	}
	//____________________________________________________________________________
	

	//POSITIONS ARROW ON EDGE OF SCREEN TOWARD TARGET ON EDGE
	//____________________________________________________________________________
	private Vector3 PositionOnEdgeOfScreen (Vector3 pos) {
		
		//view position of target(viewport pos is between 0 and 1);
		pos = cam.WorldToViewportPoint(pos);

		//pos.x, pos.y POSITION OF TARGET IN VIEWPORT
		//x, y INDICATES POSITION OF TARGET IN RELATION TO CAMERA
		if (pos.x < 0.05f) {
			// Clamps into the same 5% margin. For example, viewport (-0.3, 1.4) becomes (0.05,
			// 0.95). z is left alone, so the world point keeps the target's distance from the
			// camera.
			pos.x = 0.05f;
		} else if (pos.x > 0.95f) {
			pos.x = 0.95f;
		}
		if (pos.y < 0.05f) {
			pos.y = 0.05f;
		} else if (pos.y > 0.95) {
			pos.y = 0.95f;
		}

		//set position to world position
		return cam.ViewportToWorldPoint(pos);
	}
	//____________________________________________________________________________
	
	
	//ADD A NEW TARGET
	//____________________________________________________________________________
	public void AddArrow (GameObject target) {
		// Uses the first color, so targetColors must not be empty.
		AddArrowInternal(target, targetColors[0]);
	}

	public void AddArrow (GameObject target, Color c) {
		AddArrowInternal(target, c);
	}

	private void AddArrowInternal (GameObject target, Color c) {
		targets.Add(target);
		arrows.Add(Instantiate(arrow, Vector3.zero, Quaternion.identity) as GameObject);
		arrows[arrows.Count - 1].renderer.material.color = c;
	}
	//____________________________________________________________________________


	//REMOVE TARGET
	//____________________________________________________________________________
	public void RemoveArrow (GameObject target) {
		Debug.Log("Removing arrow of "+target.name);
		// The target must have been added. An unknown target gives index -1 and RemoveAt throws.
		int index = targets.IndexOf(target);
		targets.RemoveAt(index);
		// The arrow is only deactivated, not destroyed.
		arrows[index].SetActive(false);	
		arrows.RemoveAt(index);
	}
	//____________________________________________________________________________


	//RETURNS THE ARROW ASSOCIATED WITH THE TARGET
	//____________________________________________________________________________
	public GameObject GetAssociatedArrow (GameObject target) {

		// Same rule: an unknown target gives -1 and the indexer throws.
		int index = targets.IndexOf(target);
		return arrows[index];

		}
}
