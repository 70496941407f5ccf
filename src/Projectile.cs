/*
 * Moves forward along local z at projectileSpeed × 30 per step and runs Weapon.Update from
 * FixedUpdate, so lifespan counts physics steps. Every trigger contact goes through
 * Weapon.Trigger.
 */
using UnityEngine;

public class Projectile : Weapon {

	// Use this for initialization
	protected override void Start () {
		base.Start();
	}
	
	protected void FixedUpdate()
	{
		transform.Translate(0f, 0f, projectileSpeed * 30f * Time.deltaTime);

		base.Update();
	}

	protected void OnTriggerEnter(Collider other)
	{
		Trigger(other);
	}

	public override void fire(){}
}
