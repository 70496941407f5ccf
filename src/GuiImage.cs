using UnityEngine;

/// <summary>
/// Texture stretched to fill the element's area, so scaling the element stretches the image (the
/// health bar fill relies on this). Drawn in GUI.color, which Render sets from Tint and Alpha. The
/// style is not used; OGui.Image passes null.
/// </summary>
public class GuiImage : GuiObject {
	#region PRIVATE_MEMBERS
	private Texture2D image;
	#endregion
	
	#region PROP_ACCESSORS
	public Texture2D Image {
		get { return this.image; }
		set { this.image = value; }
	}
	#endregion
	
	#region CONSTRUCTOR
	public GuiImage(Vector2 size, Vector2 position, GUIStyle style) : base(size, position, style) {
	}
	#endregion
	
	#region OVERRIDES
	public override void DrawObject() {
		GUI.DrawTexture(this.area, this.image, ScaleMode.StretchToFill);
	}
	#endregion
}
