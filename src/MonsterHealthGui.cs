/*
 * Draws the monster's health bar at the top centre of the screen as a frame, a red fill and a grey
 * copy of the fill at the same place. Init must run before Update, because Update polls
 * HealthHandler and rescales the red fill whenever health changes.
 */
using UnityEngine;

public class MonsterHealthGui : MonoBehaviour {
	
	// Public
	public Texture2D barTexture;
	public Texture2D fillTexture;

	// Private
	private int currentHealth;
	private int maxHealth;
	private GuiImage barContainer;
	private GuiImage barFill;
	private Color fillTint;
	


	public void Init () {
		fillTint = Color.red;
		barContainer = OGui.Image(new Vector2(512f, 64f), new Vector2(0,10), barTexture);
		barContainer.LocalAnchor = GuiObject.Anchor.TopCenter;
		barContainer.ScreenAnchor = GuiObject.Anchor.TopCenter;
		barContainer.Depth = int.MaxValue;

		// The fill's left edge sits 31 units inside the frame: 31 - 512/2 = -225, plus the frame's
		// offset, so the 450-wide fill with its top-left anchor spans x -225 to 225.
		barFill = OGui.Image(new Vector2(450f, 64f), new Vector2(31 - barContainer.Size.x / 2, 0) + barContainer.Position, fillTexture);
		barFill.LocalAnchor = GuiObject.Anchor.TopLeft;
		barFill.ScreenAnchor = GuiObject.Anchor.TopCenter;
		barFill.Depth = int.MaxValue - 10;
		barFill.Tint = fillTint;

		GuiImage noHealth = OGui.Image(new Vector2(450f, 64f), new Vector2(31 - barContainer.Size.x / 2, 0) + barContainer.Position, fillTexture);
		noHealth.LocalAnchor = GuiObject.Anchor.TopLeft;
		noHealth.ScreenAnchor = GuiObject.Anchor.TopCenter;
		noHealth.Depth = int.MaxValue - 10;
		noHealth.Tint = new Color(0.5f,0.5f,0.5f,1f);
		
		maxHealth = GlobalData.monsterHealth;
		currentHealth = maxHealth;
	}
	
	private void Update () {
		if (currentHealth != HealthHandler.GetHealth(GlobalData.GetMonster())) {
			currentHealth = HealthHandler.GetHealth(GlobalData.GetMonster());
			// The float cast keeps the ratio fractional: health 30 of 100 gives scale 0.3, which
			// shrinks the fill towards its left edge while the grey copy keeps full width.
			barFill.Scale = new Vector2((float)currentHealth/maxHealth, 1);
		}
	}
}
