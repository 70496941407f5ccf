/*
 * Drives a test GuiButton that follows this object's screen position each frame. Space toggles
 * grow/reset, D rotates it, W toggles selection and S toggles activation.
 */
using UnityEngine;

public class TestGui1 : MonoBehaviour {

	GuiButton button;
	bool grow;

	void Start() {
		button = OGui.Button(new Vector2(100, 100), GetGuiCoords(), "Test");
	}

	Vector2 GetGuiCoords() {
		// Converts world position to screen pixels, then to OGui's coordinate space.
		return OGui.ScreenToGuiPoint(Camera.main.WorldToScreenPoint(transform.position));
	}

	void Update() {
		if(Input.GetKeyDown(KeyCode.Space)) {
			if(grow)
				StartCoroutine(button.Grow(1, 1));
			else
				StartCoroutine(button.ResetScale(1));
			// grow starts false, so the first Space press resets scale.
			grow = !grow;
		}

		if(Input.GetKeyDown(KeyCode.D)) {
			button.Rotation += 45;
		}

		if(Input.GetKeyDown(KeyCode.W)) {
			if(button.IsSelected)
				button.Deselect();
			else
				button.Select();
		}

		if(Input.GetKeyDown(KeyCode.S)) {
			if(!button.IsActive)
				button.Activate();
			else
				button.Deactivate();
		}

		// Runs every frame after input so the button keeps tracking the object as it or the camera
		// moves.
		button.Position = GetGuiCoords();
	}

}
