/*
 * The base for weapons and projectiles. It keeps the owner identity set by setInfo, ticks cooldown
 * in seconds and lifespan in Update calls, and switches pickup state by changing the material and
 * toggling WeaponPickup and AttractMode. The shared Trigger routine fills hitInfo, broadcasts
 * WeaponHit to the struck object, and can spawn a health orb, stun or slow the target. Start
 * builds hitInfo, Init must run before Update or the pickup methods, and setInfo must run before
 * Trigger.
 */
using UnityEngine;
using System.Collections;

public class Weapon : MonoBehaviour {

	public string id;
	public bool vampiric;
	public GameObject healthOrb;

	/// <summary>
	/// lifespan counts Update calls: a positive n destroys the object after n calls, while -1 only
	/// counts further down and never reaches 0.
	/// </summary>
	public int lifespan = -1;
	protected Material normalMaterial;
	public Material pickupMaterial;
	public int damage = 1;
	public float cooldownMax = 15;
	/// <summary>
	/// Cooldown is in seconds, since Update subtracts deltaTime; the default 15 means 15 s.
	/// </summary>
	protected float cooldown = 0;

	//the entity holding the weapon
	protected GameObject entityHoldingWeapon = null;
	// the main weapon pivot: used to spin the sprite around a pivot point
	public Transform weaponPivot;

	protected string playerIdOfOwner;

	protected Hashtable hitInfo;

	public int ammo = -1;
	protected float maxAng;

	protected WeaponPickup pickupScript;
	protected AttractMode attract;

	public bool stun;
	public float stunDuration;

	public bool slow;
	public float slowDuration;
	public float slowSpeedMod;

	public bool blunt;

	public AudioSource audioSource;
	public AudioClip attackSound;
	public AudioClip pickupSound;

	/// <summary>
	/// Projectile multiplies this by 30 per second of travel.
	/// </summary>
	protected float projectileSpeed = 1f;

	protected virtual void Start()
	{
		hitInfo = new Hashtable();
		// Damage is copied once here, so later changes to damage are not reflected in hitInfo.
		hitInfo ["damage"] = damage;
		hitInfo ["type"] = "generic";
		hitInfo ["position"] = transform.position;
		hitInfo ["rotation"] = transform.rotation;

	}

	public virtual void Init()
	{
		normalMaterial = renderer.material;
		pickupScript = transform.GetComponent<WeaponPickup>();
		attract = transform.GetComponent<AttractMode>();
	}

	protected virtual void Update () 
	{
		lifespan--;
		cooldown -= Time.deltaTime;
		if (lifespan == 0) {
			Destroy(gameObject);
		}
	}
	
	public void activate(){
		gameObject.SetActive (true);
	}
	
	public virtual void fire(){}


	protected  void OnCollisionEnter (Collision other)
	{
		Debug.Log ("Collision Triggered in Weapon");
	}

	protected void Trigger(Collider other)
	{
		// A blunt weapon does nothing on contact.
		if(!blunt)
		{	
			
			hitInfo ["position"] = transform.position;
			hitInfo ["rotation"] = transform.rotation;
			
			if (other.tag.Equals ("Player") || other.tag.Equals ("Monster") || other.tag.Equals ("Minon")) {
				
				Player hitPlayer = other.GetComponent<Player> ();
				// The owner's own player and trigger colliders on the target are skipped.
				if (hitPlayer.GetPlayerId () != playerIdOfOwner && !other.collider.isTrigger) {
					// Destroy in the base hitSomething is deferred, so the rest of this hit still
					// runs.
					hitSomething (other);
					hitInfo ["entityID"] = playerIdOfOwner;
					hitInfo ["entityTag"] = entityHoldingWeapon.tag;
					
					other.BroadcastMessage ("WeaponHit", hitInfo, SendMessageOptions.DontRequireReceiver);

					if(vampiric)
					{
						// The orb spawns at the hit position and is sent to the holder.
						GameObject orb = Instantiate(healthOrb, (Vector3)hitInfo["position"], Quaternion.identity) as GameObject;
						orb.GetComponent<HealthOrb>().SetTarget(entityHoldingWeapon.GetComponent<Player>());
					}

					if(stun)
					{
						HealthHandler.PlayerStunned(hitPlayer, stunDuration);
					}

					if(slow)
					{
						HealthHandler.PlayerSlowed(hitPlayer, slowDuration, slowSpeedMod);
					}
				}
			} else if (other.tag.Equals ("Wall") || other.tag.Equals ("Door")) {
				// Walls and doors only call hitSomething, so a projectile vanishes there without
				// dealing damage.
				hitSomething (other);
			} else if (other.tag.Equals ("NPC")) {
				
				// NPCs receive WeaponHit with no owner check and no vampiric, stun or slow
				// effects.
				hitSomething (other);
					
				hitInfo ["entityID"] = playerIdOfOwner;
				hitInfo ["entityTag"] = entityHoldingWeapon.tag;
				
				other.BroadcastMessage ("WeaponHit", hitInfo, SendMessageOptions.DontRequireReceiver);
			}
		}
	}

	public virtual void setInfo(GameObject firingEntity)
	{
		entityHoldingWeapon = firingEntity;
		Player holder = firingEntity.GetComponent<Player>();

		weaponPivot = holder.GetWeaponPivot().transform;
		playerIdOfOwner = holder.GetPlayerId();
	}

	public void setLifespan(int life) {
		lifespan = life;
	}

	public void setSpeed(float spd) {
		projectileSpeed = spd;
	}

	protected virtual void hitSomething (Collider other)
	{
		Destroy(gameObject);
	}

	public virtual void EnablePickup()
	{
		renderer.material = pickupMaterial;
		pickupScript.Enable ();
		attract.Enable ();
	}
	
	public virtual void DisablePickup()
	{
		renderer.material = normalMaterial;
		PickupSoundEffect();
		pickupScript.Disable ();
		attract.Disable ();
	}
	
	public bool IsAvailable()
	{
		return pickupScript.isEnabled;
	}

	/// <summary>
	/// The base returns the stored maxAng unchanged; Ranged recomputes it.
	/// </summary>
	public virtual float GetMaxSpreadAngle(){return maxAng;}

	public float GetDistance(Vector3 otherPosition)
	{
		return Vector3.Distance(transform.position, otherPosition);
	}

	public void PickupSoundEffect()
	{
		audioSource.clip = pickupSound;
		if(!audioSource.isPlaying)
		{
			audioSource.Play();
		}
	}

	public void Blunted(bool blunted)
	{
		blunt = blunted;
	}

	public string GetShooterID()
	{
		return playerIdOfOwner;
	}

	public GameObject GetEntityHoldingWeapon()
	{
		// Before setInfo this returns the weapon's own object, so SubMelee's holder check compares
		// against the weapon itself.
		if (entityHoldingWeapon != null)
			return entityHoldingWeapon;
		else
			return this.gameObject;
	}
}
