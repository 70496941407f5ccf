/*
 * An Ability subclass whose Unity hooks, collision callbacks, UseAbility override and pull check
 * all have empty bodies. Using it leaves the base state unchanged.
 */
using UnityEngine;

public class PullAbility : Ability
{	
	#region Public Variables
	public float walkSpeed = 2f;
	public float reach = 2f;
	#endregion
	
	#region Private Variables
	private float perviousWalkSpeed;
	private Transform furnitureCollision;
	private Rigidbody objectBeingPulled;
	private int abilityCount;
	#endregion

	#region Methods
	protected void Start()
	{
	}
	
	void Update()
	{
	}
	
	void OnCollisionEnter(Collision collision)
	{
	}
	
	void OnCollisionExit(Collision collision)
	{
	}

	public override void UseAbility()
	{
	}
	
	private void CheckIfObjectIsPullable()
	{
	}
	#endregion
}
