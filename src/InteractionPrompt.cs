using UnityEngine;

/// <summary>
/// Draws a line from just beside this object toward an interaction point. The line's far end is
/// fixed when the prompt is enabled.
/// </summary>
public class InteractionPrompt : MonoBehaviour {

	public LineRenderer line;
	private bool isEnabled;
	private Vector3 interactionPosition;
	private Vector3 interactionDirection;

	float initialZoffset = 0.31f;
	float radius = 0.25f;

	void Start () {
		line = GetComponent<LineRenderer>();
		Disable();
	}

	void Update () {

		// V/B and N/M nudge the z offset and the radius by 0.01 per key press while the game runs.
		if (Input.GetKeyDown(KeyCode.V)) {
			initialZoffset -= 0.01f;
		}
		if (Input.GetKeyDown(KeyCode.B)) {
			initialZoffset += 0.01f;
		}

		if (Input.GetKeyDown(KeyCode.N)) {
			radius -= 0.01f;
		}
		if (Input.GetKeyDown(KeyCode.M)) {
			radius += 0.01f;
		}

		if (isEnabled) {

			// Rotation is reset every frame so the prompt does not turn with its parent.
			transform.rotation = Quaternion.identity;

			interactionDirection = interactionPosition - transform.position;


			//DRAW LINE
			//_________________________________________________________

			//line renderer start position to current position offset by the unit vector of the interaction
			//position and multiplied by radius, unit vector values for x are placed directly into the
			//x value and the z value, z offset of the unit vector value is product of initial zoffset to snap information
			//underneath the player to the direction vector of the player and the z displacement of unit vector.
			line.SetPosition(0, transform.position + new Vector3(interactionDirection.normalized.x * radius, 0, interactionDirection.normalized.z * radius + initialZoffset));
		}
	}

	public void SetInteractionInfo (bool interactableObject, Vector3 position) {
		// While enabled, new positions are ignored. Only the first one is kept until Disable.
		if (interactableObject && !isEnabled) {
			interactionPosition = position;
			// Flattened to this object's height so the direction stays horizontal.
			interactionPosition.y = transform.position.y;
			Enable();
		} else if (!interactableObject && isEnabled) {
			Disable();
		}
	}


	public void Enable () {
		isEnabled = true;
		renderer.enabled = true;
		line.enabled = true;

		// The endpoint is set only here, so a moving target is not followed.
		line.SetPosition(1, interactionPosition);
}

	public void Disable () {
		isEnabled = false;
		line.enabled = false;
		renderer.enabled = false;
	}

	public bool IsEnabled () {
		return isEnabled;
	}
}
