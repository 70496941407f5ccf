using UnityEngine;

/// <summary>
/// Box with optional text, drawn with the element's style over its area. It carries its text as a
/// label does.
/// </summary>
public class GuiBox : GuiLabel {
	#region CONSTRUCTOR
	public GuiBox(Vector2 size, Vector2 position, GUIStyle style) : base(size, position, style) {
	}
	#endregion
	
	#region OVERRIDES
	public override void DrawObject() {
		GUI.Box(this.area, this.Text, this.Style);
	}
	#endregion
}
