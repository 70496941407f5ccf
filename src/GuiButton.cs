using UnityEngine;

/// <summary>
/// Button drawn with the element's style and text over its area. Hover, press and activation come
/// from GuiSelectable's polling of the mouse.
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
	/// OGui renders only on Repaint, where GUI.Button draws and never reports a click.
	/// </summary>
	public override void DrawObject() {
		GUI.Button(this.area, this.text, this.Style);
	}
	#endregion
}
