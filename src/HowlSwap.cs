using UnityEngine;

/*
 * HowlSwap
 * 
 * The ability has a specific behavior.
 * Be adding this script to an item it will have that specific behavior when the
 * button mapped to swap is pressed.
 * 
 * Example:
 * Howl -> "press" swap -> nearby players are stunned.
 */
public class HowlSwap : SwapBehavior
{
	public AudioClip howl;
	public float stunLength = 3f;
	
	private float howlLength;
	private MultiplayerCamera multiCam;
	
	void Start()
	{
		id = "wolfHowl";
	}
	
	void Update()
	{
		howlLength -= Time.deltaTime;
		cooldown -= Time.deltaTime;
	}
	
	public override void SwapButtonBehavior()
	{
		// Both the cooldown and the previous howl's 1 second window must have run out.
		if(cooldown < 0 && howlLength < 0)
		{
			networkView.RPC("SwapButtonBehaviorInternal", RPCMode.All);
		}
	}
	
	[RPC]
	void SwapButtonBehaviorInternal()
	{
		multiCam = GlobalData.Get( GlobalData.Tags.MultiplayerCamera ).GetComponent<MultiplayerCamera>();
		multiCam.ShakeStart( 2.5f, 2.3f );
		multiCam.audio.PlayOneShot( howl );
		// Opens a 1 second window; HowlTrigger stuns only while more than 0.8 is left, so during
		// the first 0.2 seconds.
		howlLength = 1;
		cooldown = cooldownMax;
	}
	
	public override int GetIndexOfNewWeaponPose( string id )
	{
		return 0;
	}
	
	/// <summary>
	/// Called on each trigger step, so a player who stays inside is stunned again on every step of
	/// that 0.2 second window.
	/// </summary>
	private void HowlTrigger(Collider other)
	{
		if( howlLength > 0.8f && other.tag == GlobalData.Tags.Player.ToString() )
		{
			Player p = other.GetComponent<Player>();		
			HealthHandler.PlayerStunned( p, stunLength );
			
			Debug.Log( "HOWL STUNNED " + p.GetPlayerId() );
		}
	}
	
	public override void ObjectInArea(Collider other)
	{
		HowlTrigger(other);
	}
}
