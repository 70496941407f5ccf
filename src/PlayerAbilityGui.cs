/*
 * Floats an icon over the player whenever their special ability is off cooldown. Update compares
 * the cooldown with the abilityAvailable flag, so the appear coroutines (reset scale, fade in) and
 * Disappear (grow, fade out, hide) start once per change rather than every frame. While the icon
 * is visible it follows the player's screen point and scales with the camera zoom. While Darkness
 * is active, it fades as the player nears the cloud.
 */
using UnityEngine;
using System.Collections;

public class PlayerAbilityGui : MonoBehaviour {
	
	public Player player;
	public Texture2D abilityTexture;

	private bool inDarkness = false;
	private Vector2 playerCoords;
	private Camera cam;
	private Ability ability;
	private GuiImage abilityImage;
	private bool abilityAvailable;

	// For Fading
	private float darknessBegin = 4.0f;
	private float darknessEnd = 5.0f;
	
	private void Start () {
		cam = GameObject.FindGameObjectWithTag("MultiplayerCamera").camera;
		ability = player.specialAbility;
		abilityImage = OGui.Image(new Vector2(140, 140), Vector2.zero, abilityTexture);
		abilityImage.LocalAnchor = GuiObject.Anchor.Center;
	}
	
	private Vector2 GetCoords () {
		playerCoords = OGui.ScreenToGuiPoint(cam.WorldToScreenPoint(player.transform.position));
		return playerCoords;
	}
	
	private void Update () {
		if (!abilityAvailable && ability.GetCooldown() <= 0) {
			abilityAvailable = true;
			abilityImage.IsVisible = true;
			StartCoroutine(abilityImage.ResetScale(0.5f));
			StartCoroutine(abilityImage.FadeIn(0.5f));
		}
		else if (abilityAvailable && ability.GetCooldown() > 0) {
			StartCoroutine(Disappear());
			abilityAvailable = false;
		}

		if (HealthHandler.GetHealth(player) <= 0) {
			abilityImage.IsVisible = false;
		}
		
		if (abilityImage.IsVisible) {
			abilityImage.Position = GetCoords();
			// 1 - (s - 5)/s equals 5/s: an orthographic size of 5 gives scale 1 and a size of 10
			// gives 0.5, so the icon shrinks as the camera zooms out.
			abilityImage.Scale = new Vector2(1 - (cam.orthographicSize - 5) / cam.orthographicSize,1 - (cam.orthographicSize - 5) / cam.orthographicSize);
		}

		if (Darkness.IsActive) {
			float distance = (player.transform.position - Darkness.cloudPosition).magnitude;
			if (distance < darknessEnd) {
				// Alpha ramps from 0 at distance 4 to 1 at distance 5; at 4.5 it is 0.5, and at 4
				// or less it clamps to 0.
				abilityImage.Alpha = Mathf.Clamp01((distance - darknessBegin) / (darknessEnd - darknessBegin));
			}
		}
		else if (inDarkness) {
			print ("Reset the ability alpha");
			// inDarkness holds the previous frame's state, so this restore runs only on the first
			// frame after Darkness ends.
			abilityImage.setAlpha = 1.0f;
			if (abilityAvailable) {
				StartCoroutine(abilityImage.FadeIn(0.5f));
			}
		}
		inDarkness = Darkness.IsActive;
	}

	private void OnDisable () {
		abilityImage.IsVisible = false;
	}

	private IEnumerator Disappear () {
		StartCoroutine(abilityImage.Grow(1.0f, 0.5f));
		yield return StartCoroutine(abilityImage.FadeOut(0.5f));
		abilityImage.IsVisible = false;
	}
}
