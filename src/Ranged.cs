/*
 * A gun that sits zOffset in front of its holder and faces the holder's yaw. When fire is called
 * off cooldown with ammo left, it sends one fireProjectile RPC to all peers per pellet, each with
 * its own randomized yaw. Every peer then instantiates the projectile and hands it the holder,
 * speed and a lifespan derived from range. Spread grows with the holder's dizziness and speed, and
 * ShotSpreadVisualizer reads the same GetMaxSpreadAngle.
 */
using UnityEngine;

public class Ranged : Weapon {
	
	public GameObject projectileType;
	public GameObject projectileOrigin;

	public float zOffset = .3f;

	public int bulletSpeed = 1;
	public int projectileNumber = 1;
	public float range = 100;

	public float shotSpreadAngleWhenStill;

	public float shotSpreadMovementPenalty;
	public float dizzinessPenalty;

	public AudioClip emptyGun;

	public ShotSpreadVisualizer shotSpread;

	public GameObject shell;

	public float ang;
	float deltaAng;

	protected override void Update()
	{
		if (!pickupScript.isEnabled) {
			transform.rotation = Quaternion.Euler(new Vector3(0f, entityHoldingWeapon.transform.eulerAngles.y, 0));
			
			transform.position = entityHoldingWeapon.transform.position;
			transform.Translate(new Vector3(0f, 0f, zOffset));

			base.Update();
		}
	}
	
	/// <summary>
	/// Left empty so the shared hit routine never destroys the gun itself.
	/// </summary>
	protected override void hitSomething (Collider other)
	{}

	public override void fire()
	{
		// The spread visual flashes on every call, even during cooldown or when empty.
		shotSpread.Fire ();
		
		if(cooldown < 0)
		{
			if(ammo > 0)
			{
				for (int i = 0; i < projectileNumber; i++) {

					ang = entityHoldingWeapon.transform.eulerAngles.y;
					ang = applyShotSpread(ang);
					networkView.RPC("fireProjectile", RPCMode.All, ang, networkView.viewID);
					audioSource.PlayOneShot(attackSound);
				}
				// One round and one shell are used per pull, however many pellets are fired.
				ammo--;
				EjectShell();
			}else
			{
				audioSource.clip = emptyGun;
				if(!audioSource.isPlaying)
				{
					audioSource.Play();
				}
			}
			
			// The cooldown restarts even after an empty click.
			cooldown = cooldownMax;
		}
	}

	public float applyShotSpread(float ang)
	{
		GetMaxSpreadAngle();
		ang += Random.Range (-maxAng, maxAng);
		return ang;
	}

	void EjectShell()
	{
		Instantiate(shell, weaponPivot.position, Quaternion.identity);
	}

	public override float GetMaxSpreadAngle()
	{
		// Example: still spread 10 plus dizzinessPenalty 4 × dizziness 5 gives 30. Moving at
		// exactly movementSpeed with a movement penalty of 20 adds 20, for 50. Halving gives 25,
		// so shots land within ±25 degrees, and the cap limits this to ±60.
		maxAng = shotSpreadAngleWhenStill + (dizzinessPenalty * entityHoldingWeapon.GetComponent<Player>().GetDizziness());
		deltaAng = shotSpreadMovementPenalty*(entityHoldingWeapon.transform.rigidbody.velocity.magnitude / entityHoldingWeapon.transform.GetComponent<Player>().movementSpeed);
		// A velocity of 0 over a movementSpeed of 0 gives NaN, which is reset so it doesn't poison
		// maxAng.
		if(float.IsNaN(deltaAng))
			deltaAng = 0f;
		
		maxAng += deltaAng;

		maxAng /= 2f;

		if(maxAng > 60f)
			maxAng = 60f;

		return maxAng;
	}
	
	[RPC]
	public void fireProjectile(float angle, NetworkViewID viewID)
	{
		// Instantiate a new projectile
		GameObject projectile = Instantiate(projectileType, projectileOrigin.transform.position, Quaternion.Euler(new Vector3(0f, angle, 0f))) as GameObject;

		// Clients take the server's view id so network messages for this projectile match across
		// peers.
		if (Network.isClient) {
			// Use the server NetworkID on the clients
			projectile.networkView.viewID = viewID;
		}
		
		Weapon projectileWeapon = projectile.GetComponent<Weapon>();
		
		projectileWeapon.setInfo(entityHoldingWeapon);

		projectileWeapon.setSpeed (bulletSpeed);
		// Example: range 100 and bulletSpeed 3 give a lifespan of 33 Update ticks.
		projectileWeapon.setLifespan(Mathf.RoundToInt(range / bulletSpeed));
	}
}
