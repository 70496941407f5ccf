/*
 * Ties a player's renderer colour and controller rumble to their health. Update feeds
 * HealthHandler's value into the Health setter, which rumbles on any drop. Below half of the
 * maximum, the setter starts the LowHealth coroutine, which blinks red and rumbles with a pause
 * that shrinks as health falls.
 */
using UnityEngine;
using System.Collections;

public class PlayerHealthGui : MonoBehaviour {

	public Player player;
	public string id;
	private Camera cam;
	private int health;
	private bool initialized;
	private Color blinkColor;
	private float blinkingTime;
	private bool odd;
	private bool running;
	private bool interrupt;
	
	public int Health {
		get {
			return health;
		}
		
		set {
			if (value != health) {
				if (value < health) {
					InputHandler.RumbleFromHit(player.id);
				}

				health = value;
				if (health < GlobalData.playerHealth/2f) {
					// The pause between blinks shrinks with health: with a maximum of 100 and
					// health 25, 2 * 25 / 100 = 0.5 seconds.
					blinkingTime = 2f * health / GlobalData.playerHealth;
					if (health > 0 && !running)
						StartCoroutine(LowHealth());
				}
			}
		}
	}
	
	private void OnEnable () {
		if (initialized) {
			Init();
		}
		gameObject.renderer.material.color = Color.white;
	}

	private void Start () {
		id = player.id;
		Init();
	}
	
	private void Init () {
		initialized = true;
		player = GlobalData.GetPlayerObjFromId(id);
		blinkColor = new Color(0.8f, 0f, 0f, 1f);
		cam = GameObject.FindGameObjectWithTag("MultiplayerCamera").GetComponent<Camera>();
		// Starting at 0 makes the first Update an increase, so the first health read causes no hit
		// rumble.
		health = 0;
				
		gameObject.renderer.material.color = Color.white;
	}
	
	private void Update () {		
		Health = HealthHandler.GetHealth(player);
	}
	
	private void OnDisable () {
		health = 0;
		// Clearing running ends the LowHealth loop at its next check. Resetting health to 0 makes
		// a later Update pass the real value through the setter again.
		running = false;
		gameObject.renderer.material.color = Color.white;
	}
	
	private IEnumerator LowHealth () {
		running = true;
		while (health > 0 && (health < GlobalData.playerHealth/2f && running)) {
			if (blinkingTime < 0.6f && odd) {
				InputHandler.RumbleFromHealth(player.id, blinkingTime);
			}
			else {
				InputHandler.RumbleFromHealth(player.id, blinkingTime);
			}
						
			yield return StartCoroutine(Blink(0.1f));
			yield return new WaitForSeconds(blinkingTime);
			odd = !odd;
		}		
		running = false;
	}
	
	private IEnumerator Blink (float time) {
		Timer timer = new Timer(time, false);
		while (!timer.IsFinished()) {
			gameObject.renderer.material.color = Color.Lerp(Color.white, blinkColor, timer.Percent());
			yield return 0;
		}
		// The same timer runs again for the fade from red back to white, so each blink takes twice
		// the given time.
		timer.Restart();
		while (!timer.IsFinished()) {
			gameObject.renderer.material.color = Color.Lerp(blinkColor, Color.white, timer.Percent());
			yield return 0;
		}
	}
}
