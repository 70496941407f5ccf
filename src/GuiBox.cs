using UnityEngine;

/// <summary>
/// Box with optional text, drawn with the element's style over its area.
/// </summary>
public class GuiBox : GuiObject {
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
	public GuiBox(Vector2 size, Vector2 position, GUIStyle style) : base(size, position, style) {
	}
	#endregion
	
	#region OVERRIDES
	public override void DrawObject() {
		GUI.Box(this.area, this.text, this.Style);
	}
	#endregion
}
