/*
 * Dracula's hypnotize ability. When cooldown has counted below zero, an RPC on every peer fires a
 * Weapon projectile from this transform and restarts cooldown.
 */
using UnityEngine;

//Fire a projectile that travels up to range

public class Hypnotize : Ability
{
	#region Public Variables
	public GameObject projectileType;
	public float projectileSpeed = .5f;
	public float range;
	#endregion
	
	#region Methods
	void Start()
	{
		id = "draculaHypno";
	}
	
	void Update()
	{
		cooldown -= Time.deltaTime;
	}
	
	public override void UseAbility()
	{
		if(cooldown < 0)
		{
			networkView.RPC("UseAbilityInternal", RPCMode.All);
		}
	}
	
	[RPC]
	void UseAbilityInternal()
	{
		GameObject wp = Instantiate(projectileType, transform.position, transform.rotation) as GameObject;
		Weapon wpScript = wp.GetComponent<Weapon>();	//get a reference to the gameobject's script
		wpScript.setInfo(transform.gameObject);
		wpScript.setSpeed(projectileSpeed);
		// Lifespan is range divided by speed, rounded; a range of 10 at speed 0.5 gives 20.
		wpScript.setLifespan(Mathf.RoundToInt(range / projectileSpeed));
		cooldown = cooldownMax;
	}
	#endregion
}
