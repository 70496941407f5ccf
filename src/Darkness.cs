/*
 * Dracula's darkness swap. Once the per-frame countdown in cooldown drops below zero, the swap
 * button sends an RPC to every peer. The RPC spawns the dark cloud here, restarts cooldown and
 * sets the static IsActive and cloudPosition, which all instances share.
 */
using UnityEngine;
using System.Collections;     // For using IEnumerator

public class Darkness : SwapBehavior
{
	#region public variables
	public GameObject darkCloud;
	public static bool IsActive = false;
	
	// Where the cloud is spawned
	public static Vector3 cloudPosition;
	#endregion
	
	void Start()
	{
		id = "draculaDark";
	}
	
	void Update()
	{
		cooldown -= Time.deltaTime;
	}
	
	//Creating the lifetime of the dark smoke
	public override void SwapButtonBehavior()
	{
		if(cooldown < 0)
		{
			networkView.RPC("SwapButtonBehaviorInternal", RPCMode.All);
		}
	}
	
	[RPC]
	void SwapButtonBehaviorInternal()
	{
		IsActive = true;
		Instantiate(darkCloud, transform.position, Quaternion.identity);
		cooldown = cooldownMax;
		cloudPosition = transform.position;
		StartCoroutine(ResetActivity());
	}
	
	private IEnumerator ResetActivity()
	{
		// Waits for the first child's particle duration plus its start lifetime, minus 2 seconds.
		// A duration of 5 and a lifetime of 3 give 6 seconds before IsActive clears.
		yield return new WaitForSeconds(darkCloud.transform.GetChild(0).particleSystem.duration + darkCloud.transform.GetChild(0).particleSystem.startLifetime - 2f);
		IsActive = false;
	}
	
	public override int GetIndexOfNewWeaponPose( string id )
	{
		return 0;
	}
}
