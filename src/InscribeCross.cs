/*
 * Places a cross on every peer through an RPC, rotated 180 degrees on Y. Placing a new cross
 * silently deactivates the one this ability still tracks. CrossSetOff relays a hit to all peers,
 * where the target's collider receives WeaponHit, cooldown restarts and the tracked cross is
 * deactivated.
 */
using UnityEngine;
using System.Collections;

//Place Cross in the world, explode after active time, damaging all players within radius

public class InscribeCross : Ability
{
	#region Public Variables
	public GameObject cross;
	#endregion
	
	#region Private Variables
	private Cross currentCross;
	#endregion
	
	#region Methods
	protected void Start()
	{
		id = "inscribeCross";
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
		// Only one cross per owner stays live, because the old one is dropped before the new one
		// is spawned.
		if( currentCross != null )
			currentCross.DeactivateSilent();
		
		GameObject newCross = Instantiate(cross, transform.position, Quaternion.Euler(new Vector3(0, 180, 0))) as GameObject;
		currentCross = newCross.GetComponent<Cross>();
		currentCross.setInfo(this.gameObject);
		cooldown = cooldownMax;
	}
	
	/******************/
	// CROSS DAMAGE
	/******************/
	
	public void CrossSetOff( string otherID, Hashtable hitInfo )
	{
		// Flattens the Hashtable into typed RPC arguments. The casts throw if damage, position or
		// rotation is missing or of another type.
		networkView.RPC( "CrossSetOffInternal", RPCMode.All, otherID, (int)hitInfo[ "damage" ], (Vector3)hitInfo[ "position" ], (Quaternion)hitInfo[ "rotation" ], (string)hitInfo[ "entityID" ], (string)hitInfo[ "entityTag" ] );
	}
	
	[RPC]
	void CrossSetOffInternal( string otherID, int damage, Vector3 position, Quaternion rotation, string playerIdOfOwner, string entityTag )
	{
		// Rebuilds the hit table on each peer with type fixed to "percentage". WeaponHit is
		// broadcast without requiring a receiver.
		Collider ply = GlobalData.GetPlayerObjFromId( otherID ).collider;
		Hashtable hitInfo = new Hashtable();
		hitInfo[ "damage" ] = damage;
		hitInfo[ "type" ] = "percentage";
		hitInfo[ "position" ] = position;
		hitInfo[ "rotation" ] = rotation;
		hitInfo[ "entityID" ] = playerIdOfOwner;
		hitInfo[ "entityTag" ] = entityTag;
		ply.BroadcastMessage( "WeaponHit", hitInfo, SendMessageOptions.DontRequireReceiver );
		cooldown = cooldownMax;
		currentCross.Deactivate();
	}
	#endregion
}
