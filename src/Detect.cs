/*
 * Runs locally with no RPC. Once cooldown has counted below zero, it spawns a ping one unit above
 * the nearest artifact location, tilted -90 degrees on X, and restarts cooldown.
 */
using UnityEngine;

public class Detect : Ability
{
	#region Public Variables
	public GameObject ping;
	#endregion
	
	#region Methods
	protected void Start()
	{
		id = "detect";
	}
	
	void Update()
	{
		cooldown -= Time.deltaTime;
	}
	
	public override void UseAbility()
	{
		Debug.Log("Trying to detect at " + Time.time);
		if(cooldown < 0)
		{
			Debug.Log("Detecting");
			Vector3 pingPosition = ItemHandler.GetClosestArtifactLocation(transform.position);
			pingPosition.y += 1;
			Instantiate(ping, pingPosition, Quaternion.Euler(new Vector3(-90, 0, 0)));
			cooldown = cooldownMax;
		}
	}
	#endregion
}
