/*
 * One expanding stun wave. Init places it at the WaveStun weapon, facing the same way. Each frame
 * it moves forward at speed and grows from startScale toward 1, reaching full size about when it
 * has travelled maxRange. It removes itself once the distance travelled passes maxRange, and it
 * stuns at most one player.
 */
using UnityEngine;
using System.Collections;

public class Wave : MonoBehaviour {
	
	WaveStun parentWeapon;
	public float radius;
	float deathDistance;

	public float speed;
	public float startScale;
	float currentScale;
	float scaleDelta;

	bool spent;

	protected Hashtable hitInfo;
	public float stunDuration = 5;

	public void Init(WaveStun stunWeapon, float maxRange)
	{
		parentWeapon = stunWeapon;
		deathDistance = maxRange;

		transform.position = stunWeapon.transform.position;
		transform.forward = stunWeapon.transform.forward;

		// Example: startScale 0.2, maxRange 10 and speed 5 give 2 s of travel, so the scale grows
		// 0.4 per second from 0.2 to 1.0.
		scaleDelta = (1f - startScale) / (maxRange / speed);
		currentScale = startScale;
		AdjustScale(currentScale);

		hitInfo = new Hashtable();
		hitInfo ["damage"] = 1;
		hitInfo ["type"] = "generic";
		hitInfo ["position"] = transform.position;
		hitInfo ["rotation"] = transform.rotation;
	}
	
	// Update is called once per frame
	void Update () 
	{
		Debug.DrawLine (transform.position, transform.position + transform.forward * 1f, Color.red);

		float step = speed * Time.deltaTime;

		transform.position += transform.forward * step;
		// radius builds up the distance travelled from its inspector value, so a non-zero start
		// shortens the trip.
		radius += step;

		if (radius > deathDistance) {
			Die();
		}

		currentScale = Mathf.Clamp(currentScale + scaleDelta * Time.deltaTime, startScale, 1);

		AdjustScale(currentScale);
	}

	void OnTriggerEnter(Collider other)
	{
		WaveStun (other);
	}
	void OnTriggerStay(Collider other)
	{
		WaveStun (other);
	}

	void WaveStun(Collider other)
	{
		// spent limits each wave to one stun. The second test skips this wave's own collider, and
		// only the Player tag is affected.
		if (!spent && other.tag == "Player" && other.collider != collider) {
			Player stunnedPlayer = other.GetComponent<Player>();
			HealthHandler.PlayerStunned(stunnedPlayer, stunDuration);

			hitInfo["entityID"] = parentWeapon.GetShooterID();
			// Hits are always reported as coming from a Monster.
			hitInfo ["entityTag"] = "Monster";
			
			other.BroadcastMessage("WeaponHit", hitInfo, SendMessageOptions.DontRequireReceiver);

			spent = true;
		}
	}

	void Die()
	{
		// Destroy takes effect later in the frame, so deactivating stops the wave at once.
		Destroy (gameObject);
		gameObject.SetActive (false);
	}

	void AdjustScale(float scaleMod)
	{
		transform.localScale = new Vector3 (scaleMod, scaleMod, scaleMod);
	}
}
