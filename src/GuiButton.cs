using UnityEngine;

/// <summary>
/// Button drawn with the element's style and text over its area. Hover and press states come from
/// GuiSelectable's polling; a click that GUI.Button reports activates the button as Activate does,
/// and it stays active until Deactivate.
/// </summary>
public class GuiButton : GuiSelectable {
	#region PRIVATE_MEMBERS
	private string text = "";
	#endregion
	
	#region PROP_ACCESSORS
	public string Text {
		get { return this.text; }
		set { this.text = value; }
	}
	#endregion
	
	#region CONSTRUCTOR
	public GuiButton(Vector2 size, Vector2 position, GUIStyle style) : base(size, position, style) {
	}
	#endregion
	
	#region OVERRIDES
	/// <summary>
	/// OGui renders only on Repaint, where GUI.Button draws and never reports a click, so in play the
	/// return value is normally false.
	/// </summary>
	public override void DrawObject() {
		if (GUI.Button(this.area, this.text, this.Style)) {
			this.Activate();
		}
	}
	#endregion
}
