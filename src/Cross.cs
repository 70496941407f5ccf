/*
 * Cross is a weapon whose radial light pulses with its sprite animation frame. On its first
 * contact with a collider tagged Monster, it stamps the owner into hitInfo and, on the server
 * only, passes the struck player's id and hitInfo to the owner's InscribeCross component. setInfo
 * has to run before any contact, because the owner object, owner id and priest reference all come
 * from it. Deactivate spawns the trigger effect only when the object is still active.
 */
using UnityEngine;

public class Cross : Weapon {
	
	public spriteSheetAnimation crossAnimation;

	Player priest;
	
	bool setOff;

	public Light2DRadial glow;
	public float startingRadius;
	public float radiusFlux;

	public GameObject triggerEffect;
	
	protected override void Update()
	{
		// No base.Update call here, so lifespan and cooldown never tick for a cross; the hit type
		// is re-stamped each frame.
		hitInfo ["type"] = "percentage";

		Glow ();
	}
	
	void OnTriggerEnter(Collider other)
	{
		if (other.tag == GlobalData.Tags.Monster.ToString () && !setOff) {

			hitInfo ["entityID"] = playerIdOfOwner;
			hitInfo ["entityTag"] = entityHoldingWeapon.tag;

			Debug.Log("Sending cross hit to " + other.name);
			AlertParentCrossHit(other);
			
			// This latch allows only one report; no shown code resets it.
			setOff = true;
		}
	}

	void Glow()
	{
		// Frames 0 to 7 trace a rise and fall: for example, frames 3 and 5 both give
		// startingRadius plus 0.75 of radiusFlux. Any other frame leaves the radius as it was.
		switch (crossAnimation.GetFrame ()) {
		case 0:
			glow.LightRadius = startingRadius + radiusFlux * 0f;
			break;
		case 1: case 7:
			glow.LightRadius = startingRadius + radiusFlux * .25f;
			break;
		case 2: case 6:
			glow.LightRadius = startingRadius + radiusFlux * .5f;
			break;
		case 3: case 5:
			glow.LightRadius = startingRadius + radiusFlux * .75f;
			break;
		case 4:
			glow.LightRadius = startingRadius + radiusFlux * 1f;
			break;
		}
	}

	public override void setInfo(GameObject firingEntity)
	{
		entityHoldingWeapon = firingEntity;

		priest = firingEntity.GetComponent<Player>();

		weaponPivot = priest.GetWeaponPivot().transform;
		playerIdOfOwner = priest.GetPlayerId();
	}

	void AlertParentCrossHit(Collider other)
	{
		if(Network.isServer)
		{
			string crossTargetPlayerID = other.GetComponent<Player>().GetPlayerId();
			priest.transform.GetComponent<InscribeCross>().CrossSetOff(crossTargetPlayerID, hitInfo);
		}
	}
	
	public void Deactivate()
	{
		if(gameObject.activeSelf)
			Instantiate(triggerEffect, transform.position, Quaternion.identity);
		gameObject.SetActive(false);
	}

	public void DeactivateSilent()
	{
		gameObject.SetActive(false);
	}
}
