/*
 * Base class for screen objects drawn through GUIHandler: Init registers the instance and turns
 * rendering on, and subclasses supply Render and can override SetRendering.
 */
using UnityEngine;

public abstract class GUIObject : MonoBehaviour {
	protected bool isRendering;

	public abstract void Render();

	public virtual void Init() {
		GUIHandler.RegisterGuiObject(this);
		isRendering = true;
	}

	public virtual void EnableRendering() {
		SetRendering(true);
	}

	public virtual void DisableRendering() {
		SetRendering(false);
	}

	protected virtual void SetRendering(bool on) {
        isRendering = on;
	}

	public bool IsRendering() {
		return isRendering;
	}
}
