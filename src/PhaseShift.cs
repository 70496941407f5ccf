using UnityEngine;

/*
 * PhaseShift
 * 
 * The ability has a specific behavior.
 * Be adding this script to an item it will have that specific behavior when the
 * button mapped to swap is pressed.
 * 
 * Example:
 * PhaseShift
 * Become ethereal -> "press" swap -> revert back to mearmal.
 */
public class PhaseShift : SwapBehavior
{
	public float chargeLength = 3f;
	
	//players movement speed when using ability
	public float slowFactor = 0.3f;
	
	//effect shown while becoming ethereal
	public GameObject chargeEffect;
	
	private bool ethereal = false;
	private float duration;
	
	//visuals
	private MultiplayerCamera cam;
	
	//animation for porting
	private spriteSheetAnimation spriteAnimation;
	
	//used for changing the player's movement speed
	private float defaultSpeed;
	
	//scream ability on the same player
	private Scream scream;
	
	void Start()
	{
		cam = GlobalData.Get( GlobalData.Tags.MultiplayerCamera ).GetComponent<MultiplayerCamera>();
		spriteAnimation = GetComponent<spriteSheetAnimation>();
		player = transform.GetComponent<Player>();
		
		//using players walkSpeed variable instead of just randomly hardcoding a number here
		defaultSpeed = player.GetMovementSpeed();
		id = "bansheePhase";
		scream = transform.GetComponent<Scream>();
	}
	
	void Update()
	{
		if(ethereal)
		{
			// During the charge a 0.2 second stun is applied every frame. This holds the player in
			// place until chargeLength is reached.
			if(duration < chargeLength){
				//show charge effect from becoming etheral
				chargeEffect.SetActive(true);
				
				//hold the player in place while charging, without the stun visual
				HealthHandler.PlayerStunned(player, 0.2f);
				player.DisableStunVisual();
			} 
			else 
			{
				// These steps run every frame while ethereal, not only once when the charge
				// completes.
				collider.enabled = false;
				
				// The filter turns on only on clients but is turned off on every peer when
				// reverting.
				if(Network.isClient)
					cam.EtheralFilter(true);
				
				//deactivate charge effect
				chargeEffect.SetActive(false);
				
				//toggle sprite animation for when etheral
				spriteAnimation.SetCurrentRow(4);
				
				//slowdown player
				player.AdjustMovementSpeed(defaultSpeed * slowFactor);
				
				WeaponHandler.BluntWeaponRequest(true, player.currentWeapon);
			}
			duration += Time.deltaTime;
		}
		cooldown -= Time.deltaTime;
	}
	
	public override void SwapButtonBehavior()
	{
		// A scream that has fired blocks both entering and leaving the phase.
		if(cooldown < 0 && !scream.fired)
		   {
			
			networkView.RPC("SwapButtonBehaviorInternal", RPCMode.All);
		}
	}
	
	[RPC]
	void SwapButtonBehaviorInternal()
	{
		//generates the effect that the bansheee has become ethereal
		//enable script to make banshee tick in ethereal mode
		if(!ethereal && !scream.buttonHeld && !scream.firing)
		{
			ethereal = true;
		}
		else //this will be what is done when it is pressed a second time or until max time has expired
		{
			collider.enabled = true;
			
			cam.EtheralFilter(false);
			
			ethereal = false;
			duration = 0;
			
			chargeEffect.SetActive(false);
			
			spriteAnimation.SetCurrentRow(3);
			
			player.AdjustMovementSpeed(defaultSpeed);
			
			WeaponHandler.BluntWeaponRequest(false, player.currentWeapon);
			
			// Cooldown starts only when reverting, so entering the phase does not spend it.
			cooldown = cooldownMax;
		}
	}
	
	public bool IsEthereal(){ return ethereal; }
	
	public override int GetIndexOfNewWeaponPose( string id )
	{
		return 3;
	}
}
