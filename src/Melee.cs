/*
 * A melee weapon that follows the holder's weapon pivot. Each accepted fire turns it through a
 * backswing and then a forward swing over swingSpeed seconds. Damage comes from SubMelee child
 * colliders calling MeleeHit, which applies a hit only while swingTimer is positive. The empty
 * hitSomething keeps the shared Trigger routine from destroying the weapon on contact.
 */
using UnityEngine;

public class Melee : Weapon {

	public bool swingWeapon = true;

	public GameObject subMelee;
	public float swingSpeed = 0.1f;

	public float restingAngle = 90f;
	public float swingArc = 180f;
	public float backSwingArc;
	int leftHand = -1;
	
	float swingTimer;	//how long to let swing animation go on for
	float swingDegreesPerSecond;
	
	int lifespanOnPreviousFire;
	
	float backswingTimer;
	
	public override void Init()
	{
		// The material comes from the subMelee child's renderer rather than this object's own.
		normalMaterial = subMelee.renderer.material;
		pickupScript = transform.GetComponent<WeaponPickup>();
		attract = transform.GetComponent<AttractMode>();
	}
	
	protected override void Update()
	{
		if (!pickupScript.isEnabled) {		
			
			if(swingTimer > 0)
			{
				if(swingWeapon)
					Swing();
			}else
			{
				// When not swinging, the weapon snaps to the pivot's yaw only.
				transform.rotation = Quaternion.Euler(new Vector3(0f, weaponPivot.rotation.eulerAngles.y, 0));
			}
			
			
			transform.position = weaponPivot.position;
			
			// The timer keeps falling below zero between swings; fire treats any value at or below
			// zero as idle.
			swingTimer -= Time.deltaTime;

			base.Update();
		}
	}
	
	protected override void hitSomething (Collider other)
	{
	}
	
	public void MeleeHit(Collider other)
	{
		if(swingTimer > 0)
		{
			Trigger (other);
		}
	}
	
	public override void fire()
	{
		if(swingTimer <= 0f && cooldown <= 0)
		{
			// Example: with swingArc 180, backSwingArc 30 and swingSpeed 0.1, the rate is 2100
			// degrees per second. The backswing lasts 0.1 × 30/210 ≈ 0.0143 s, which turns 30
			// degrees, and the remaining ≈0.0857 s turns back 180 degrees.
			swingDegreesPerSecond = (swingArc + backSwingArc) / swingSpeed;
			swingTimer = swingSpeed;
			leftHand *= -1;
			
			cooldown = cooldownMax;
			
			backswingTimer = swingTimer * (backSwingArc/(backSwingArc+swingArc));

			audioSource.PlayOneShot(attackSound);
		}
		
		// This is recorded even when the swing was refused.
		lifespanOnPreviousFire = lifespan;
	}
	
	protected void Swing()
	{
		// With backSwingArc 0 the backswing timer is 0, so the whole swing runs in the negative
		// direction.
		if(backswingTimer > 0)
		{
			transform.Rotate (Vector3.up * swingDegreesPerSecond * Time.deltaTime);
			backswingTimer -= Time.deltaTime;
		}else
		{
			transform.Rotate (Vector3.up * swingDegreesPerSecond * Time.deltaTime * -1);
		}
	}
	
	public float GetSwingTimer()
	{
		return swingTimer;
	}

	public override void EnablePickup()
	{
		subMelee.renderer.material = pickupMaterial;
		pickupScript.Enable ();
		attract.Enable ();
	}
	
	public override void DisablePickup()
	{
		subMelee.renderer.material = normalMaterial;
		pickupScript.Disable ();
		attract.Disable ();
		PickupSoundEffect();
	}
}
