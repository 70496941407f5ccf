/*
 * Widens the "footlight2" child light while UseAbility keeps being called. When the calls stop,
 * the light shrinks three times faster back to its starting range.
 */
using UnityEngine;

public class InspectAbility : Ability
{
	#region Public variables
	public float effectSpeed = .5f;
	public float walkSpeed = 1f;
	#endregion
	
	#region Private Variables
	private Light lantern;
	private float range;
	private float maxRange;
	private float rangeInterval;
	
	private float perviousWalkSpeed;
	#endregion
	
	#region Methods
	protected void Start()
	{
		lantern = transform.Find("footlight2").gameObject.light;
		range = lantern.range;
		maxRange = range * 1.5f;
		// A base range of 10 gives a max of 15 and an interval of 5. At effectSpeed 0.5 the light
		// grows 2.5 units per second and shrinks 7.5.
		rangeInterval = maxRange-range;
	}
	
	void Update()
	{
		if(!abilityActive && lantern.range >= range)
		{
			lantern.range -= rangeInterval * Time.deltaTime * effectSpeed * 3;
			if ( lantern.range < range )
			{
				lantern.range = range;
			}
		}
		else
		{
			if ( lantern.range < maxRange )
			{
				lantern.range += rangeInterval * Time.deltaTime * effectSpeed;
			}
			// Clearing the flag each frame means UseAbility must be called every frame to keep
			// growing.
			abilityActive = false;
		}
	}

	public override void UseAbility()
	{
		abilityActive = true;
	}
	#endregion
}
