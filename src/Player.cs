/*
 * Drives one networked player character. On the locally controlled copy, Update reads this
 * player's input through InputHandler, keyed by id. It then fires, interacts, uses abilities,
 * moves and turns the rigidbody, and counts down stun and slow timers. It sends the transform and
 * sprite frames to the other peers by RPC, and they apply these directly. Firing, weapon swaps and
 * blood splatters also go out by RPC. WeaponHit applies damage only on the server, through
 * HealthHandler. Die hides the object and has the server spawn a downed body, and Revive brings
 * the player back. Init must run before Update, because Update uses the legs, sprite controllers
 * and prompt that Init caches.
 */
using UnityEngine;
using System.Collections;

public class Player : MonoBehaviour
{
	// Serialized to be set in the project
	public string id;
	public int startingHealth;
	public Color color;

	public float movementSpeed = 5.0f;
	/// <summary>
	/// Multiplies movement speed in MoveInput. Slow sets it, and SlowConditionCheck puts it back to
	/// 1 when the slow ends.
	/// </summary>
	private float slowMod = 1.0f;
	public Weapon defaultStartingWeapon;

	// Additional info for the player
	private bool locallyControlled;
	public Weapon currentWeapon;
	public Weapon secondaryWeapon;
	/// <summary>
	/// Weapon in pickup range, set by InWeaponRange and cleared by ExitWeaponRange. SwapWeapon
	/// offers it to WeaponHandler.
	/// </summary>
	private Weapon pickup;
	private GameObject weaponPivot;
	public GameObject splater;
	public GameObject corpse;
	public Ability specialAbility;

	/// <summary>
	/// Nearest interaction object, tracked by EnterClosestInteraction and ExitClosestInteraction
	/// and used for both the prompt and interact input.
	/// </summary>
	private InteractionObject closestInteraction;
	private InteractionPrompt interactionPrompt;

	public SwapBehavior swapBehavior;
	
	public GameObject legs;
	public float yHeight;
	private Vector3 moveVector;
	private Vector3 lookVector;
	/// <summary>
	/// isNotMoving travels with every transform update, and while it is true NetworkUpdate sends no
	/// animation frames.
	/// </summary>
	private bool strafing, isNotMoving;

	/// <summary>
	/// Rises on sharp turns and decays toward zero; see CalculateDizzieness.
	/// </summary>
	private float dizziness;
	private float previousYangle;

	private GameObject deadBody;

	public GameObject stunnedIndicator;
	private bool stunned;
	private float stunTime;

	private bool slowed;
	private float slowTime;

	private bool inArtifactRange;
	public bool isMonster;
	public bool secondSight;
	
	//current animation control for sprite
	protected spriteSheetAnimation torsoSpriteControl;
	protected spriteSheetAnimation legSpriteControl;

	/// <summary>
	/// transform.Find returns null for a missing child path, so a prefab without
	/// "flashlight/weaponpivot" or "Legs" throws here.
	/// </summary>
	public void Init ()
	{
		// Attain the weapon pivot for the player
		weaponPivot = transform.Find("flashlight/weaponpivot").gameObject;

		moveVector = new Vector3(0.0f, 0.0f, 0.0f);
		lookVector = new Vector3(0.0f, 0.0f, 0.0f);

		legs = transform.Find("Legs").gameObject;

		torsoSpriteControl = transform.GetComponent<spriteSheetAnimation> ();
		legSpriteControl = 	legs.transform.GetComponent<spriteSheetAnimation> ();
		
		previousYangle = transform.eulerAngles.y;

		interactionPrompt = transform.GetComponentInChildren<InteractionPrompt> ();
	}
	
	void Update()
	{
		// Only the copy marked by AssignNetworkControl reads input. Other copies are moved only by
		// received RPCs.
		if ( locallyControlled )
		{
			if ( !stunned )
			{
				// Process the actions for the player
				Actions();
				
				// Process the movement of the player
				Movement();
				
				ConditionChecks();
			}
			else if ( secondSight )
			{
				Actions ();
				TurnInput(false);
				ConditionChecks();
				// Zeroing velocity each frame stops physics from carrying a stunned player along.
				transform.rigidbody.velocity = Vector3.zero;
			}
			else
			{
				ConditionChecks();
				StopAnimations();
				transform.rigidbody.velocity = Vector3.zero;
			}
		}
		
		// Runs on every copy, but NetworkUpdate sends nothing unless this copy is locally
		// controlled.
		NetworkUpdate();
	}

	// This will set the movement vectors for the player
	private void Movement() 
	{
		// Movement and animation
		transform.rigidbody.velocity = Vector3.zero;
		
		// MoveInput sets this flag, and TurnInput uses it to face the walking direction when there
		// is no look input.
		bool moving = false;
		
		// Perform the movement input
		MoveInput(ref moving);
		
		// Perform the look input
		TurnInput(moving);

		CalculateDizzieness ();
	}

	void MoveInput(ref bool moving)
	{
		
		// The 0.3 dead zone is tested after scaling. At speed 5 and slowMod 1, a stick x of 0.1
		// gives 0.5, which passes, so the player moves. At slowMod 0.5 the stick must go past
		// 0.12. The y component is zeroed to keep motion on the ground plane.
		moveVector = InputHandler.GetMovementVector(id) * movementSpeed * slowMod;
		moveVector.y = 0;

		if ( Mathf.Abs(moveVector.x) > 0.3f || Mathf.Abs(moveVector.z) > 0.3f )
		{
			transform.rigidbody.velocity = moveVector;
			// The legs face the walking direction on their own, so the torso can aim somewhere
			// else.
			legs.transform.rotation = Quaternion.LookRotation(new Vector3(moveVector.x,0,moveVector.z));
			moving = true;
		}
		else
		{
			// Velocity stays at the zero set in Movement, and both sprites go back to frame 0.
			StopAnimations();
		}
		
	}

	void TurnInput(bool moving){

		lookVector = InputHandler.GetLookVector(id);
		// Look input above 0.3 magnitude takes priority. Without it, a moving player faces the
		// move vector, and a still player keeps its current facing.
		if( lookVector.magnitude > 0.3f ) {
			transform.forward = lookVector;
		}
		else if ( moving )
		{
			transform.rotation = Quaternion.LookRotation(moveVector);
		}

	}



	// This will set the actions for the player
	void Actions()
	{
		// Check to see if the player is firing
		if ( InputHandler.ShootIsPressed( id ) ) {
			// Cause the player to shoot their weapon
			FireWeapon();
		}
		
		// The prompt follows the closest interaction and shows only when that interaction is
		// enabled.
		if ( closestInteraction != null )
		{
			if( closestInteraction.isEnabled )
				interactionPrompt.SetInteractionInfo(true, closestInteraction.transform.position);
			else
				interactionPrompt.SetInteractionInfo(false, Vector3.zero);
		}
		
		// This reads the prompt state just set above, so a pickup is shown only when no enabled
		// interaction already holds the prompt.
		if ( !interactionPrompt.IsEnabled() && pickup != null )
		{
			interactionPrompt.SetInteractionInfo(true, pickup.transform.position);
		}
		
		// If there's no interactions and pickup, the prompt should not show up
		if ( closestInteraction == null && pickup == null )
		{
			interactionPrompt.SetInteractionInfo(false, Vector3.zero);
		}
		
		// With no interaction, the press tries a weapon swap. With both a pickup and an
		// interaction, the nearer one wins, and a tie goes to the interaction because the
		// comparison is strict.
		if ( InputHandler.InteractIsPressed( id ) ) {
			
			// Perform weapon swap
			if ( closestInteraction == null )
			{
				SwapWeapon();
			}
			else
			{
				
				if ( pickup == null )
				{
					ItemHandler.ItemInteractedWith( this, closestInteraction );
				}
				else
				{
					
					if ( pickup.GetDistance( transform.position ) < closestInteraction.GetDistance( transform.position ) )
					{
						SwapWeapon();
						
					}
					else
					{
						ItemHandler.ItemInteractedWith( this, closestInteraction );
					}
					
				}
				
			}
				
		}
		else if ( InputHandler.InteractIsHeld ( id ) && closestInteraction != null ) {

			ItemHandler.ItemInteractedHeldWith(this, closestInteraction);

		}

		// Second function
		if ( InputHandler.SpecialIsPressed( id ) ) {
			specialAbility.UseAbility();
		}
		
		if ( InputHandler.SwapIsPressed( id ) ) {
		
			swapBehavior.SwapButtonBehavior();
		
		}
		
		strafing = InputHandler.StrafeIsPressed( id );
		
	}

	private void CalculateDizzieness()
	{
		// Exponential decay. At 60 fps, t is 0.7/60 ≈ 0.0117, so each frame removes about 1.2% of
		// the current value.
		dizziness = Mathf.Lerp (dizziness, 0.0f, Time.deltaTime * 0.7f);

		// DeltaAngle takes the shortest way around, so a change from 350° to 10° counts as 20°,
		// not 340°. Only turns over 45° in one frame add to dizziness, and a 90° snap adds 0.25.
		float turn = Mathf.Abs( Mathf.DeltaAngle( previousYangle, this.transform.eulerAngles.y ) );
		if ( turn > 45.0f )
		{
			dizziness += turn / 360.0f;
		}
		
		previousYangle = this.transform.eulerAngles.y;
	}

	private void FireWeapon()
	{
		// RPCMode.All runs FireWeaponInternal on every peer, including the sender, so each copy
		// fires its own weapon object.
		networkView.RPC ("FireWeaponInternal", RPCMode.All);
	}

	[RPC]
	private void FireWeaponInternal()
	{
		currentWeapon.fire();
	}

	private void SwapWeapon()
	{
		// Without a pickup in range, pressing interact does nothing. WeaponHandler decides the
		// actual swap.
		if ( pickup != null )
		{
			WeaponHandler.SwapRequest( this, pickup );
		}
	}

	public void UpdateWeaponHoldingPose() {

		// SwapBehavior maps the weapon id to a torso sprite row.
		torsoSpriteControl.SetCurrentRow(swapBehavior.GetIndexOfNewWeaponPose(currentWeapon.id));

	}

	public void SwapToSecondary()
	{
		// Broadcast to all peers so every copy swaps its weapons the same way.
		networkView.RPC("SwapToSecondaryInternal", RPCMode.All);
	}

	[RPC]
	private void SwapToSecondaryInternal()
	{
		// The current weapon is hidden, the secondary is shown, and the two references trade
		// places before the pose is updated.
		currentWeapon.gameObject.SetActive(false);
		
		Weapon previousWeapon = currentWeapon;
		currentWeapon = secondaryWeapon;
		currentWeapon.gameObject.SetActive(true);
		
		secondaryWeapon = previousWeapon;
		
		UpdateWeaponHoldingPose();
	}

	private void SpecialAbility()
	{
	}

	/*
	 * Basically a getter/setter for speed
	 */
	public float GetMovementSpeed()
	{
		return movementSpeed;
	}

	/// <summary>
	/// Replaces the base speed. An active slowMod still multiplies the new value.
	/// </summary>
	public void AdjustMovementSpeed(float speed)
	{
		movementSpeed = speed;
	}
	
	public void InWeaponRange( GameObject weaponObj )
	{
		// If the object has no Weapon component, pickup becomes null.
		pickup = weaponObj.GetComponent<Weapon>();
	}
	
	public void ExitWeaponRange( GameObject weaponObj ) 
	{
		pickup = null;
	}
	
	public void EnterClosestInteraction( InteractionObject obj )
	{
		
		// The nearer object is chosen at the moment of entry, and distances are not checked again
		// later.
		if ( closestInteraction == null )
		{
			closestInteraction = obj;
			return;
		}
		
		if ( closestInteraction != obj )
		{		
			if ( obj.GetDistance( transform.position ) < closestInteraction.GetDistance( transform.position ) )
			{
				closestInteraction = obj;
			}
		}
	}
	
	public void ExitClosestInteraction( InteractionObject obj )
	{	
		// Leaving an object that is not the tracked one changes nothing. After a clear, nothing is
		// tracked until the next enter.
		if ( closestInteraction == obj )
		{
			closestInteraction = null;
		}
	}

	public void EnterArtifactRange()
	{
		inArtifactRange = true;
	}

	public void ExitArtifactRange()
	{
		inArtifactRange = false;
	}
	
	public void WeaponHit( Hashtable hitInfo )
	{
		// Runs only on the server. The hit is skipped only when the player found by entityID is
		// not a monster and both players are in artifact range.
		if ( Network.isServer )
		{
			Player hitPlayer = GlobalData.GetPlayerObjFromId((string) hitInfo["entityID"]);
			if ( hitPlayer.isMonster || !hitPlayer.inArtifactRange || !inArtifactRange)
			{
				BloodSplatter(transform.position, (Quaternion)hitInfo["rotation" ]);
				
				// A "percentage" type goes to percentage damage; any other type deals flat damage.
				if ( (string)(hitInfo["type"]) == "percentage" )
					SendPercentageAlert((int)hitInfo["damage"]);
				else
					SendDamageAlert((int)hitInfo["damage"]);
				
			}
		}
	}

	private void SendDamageAlert( int damage )
	{
		HealthHandler.PlayerDamaged( this, damage );
	}

	private void SendPercentageAlert ( int percent )
	{
		HealthHandler.PlayerDamagedPercentage( this, percent );
	}

	private void BloodSplatter( Vector3 position, Quaternion rotation )
	{
		networkView.RPC ("BloodSplatterInternal", RPCMode.All, position, rotation);
	}

	[RPC]
	private void BloodSplatterInternal( Vector3 position, Quaternion rotation )
	{
		Instantiate( splater, position, rotation );
	}

	/// <summary>
	/// Removes the player from the camera, resets cooldowns and timers, and has the server place a
	/// downed body at y 0. Its yaw is a whole degree from 0 to 359, because the int Random.Range
	/// excludes its maximum. Deactivating the object stops Update.
	/// </summary>
	public void Die()
	{
		var multiplayerCamera = GlobalData.Get(GlobalData.Tags.MultiplayerCamera).GetComponent<MultiplayerCamera>();
		multiplayerCamera.removePlayerFromCamera (id);
		
		specialAbility.ResetCooldown();
		swapBehavior.ResetCooldown();

		stunTime = 0.0f;
		slowTime = 0.0f;
		
		if ( Network.isServer )
		{
			ItemHandler.SpawnDownedPlayer( corpse.GetComponent<InteractionObject>(), 
				new Vector3(transform.position.x, 0, transform.position.z), 
			                              new Vector3(0, Random.Range ( 0, 360 ), 0 ), id );	
		}
		
		this.gameObject.SetActive(false);
	}

	/// <summary>
	/// Links the body to this player and gives it a guide arrow in the player's colour.
	/// </summary>
	public void SetupDownedBody( DownedPlayer body )
	{
		body.SetDeadPlayer( this );
		
		// Create the arrow
		GuideArrows guide = GlobalData.Get(GlobalData.Tags.MultiplayerCamera).GetComponent<GuideArrows>();
		guide.AddArrow (this.gameObject, color);
		body.SetArrow( guide.GetAssociatedArrow(this.gameObject) );
	}

	public void Revive()
	{
		this.gameObject.SetActive( true );
		// Revives with a quarter of starting health, rounded; a starting health of 100 gives 25.
		HealthHandler.PlayerHeal( this, Mathf.RoundToInt( startingHealth * 0.25f ) );
		
		var multiplayerCamera = GlobalData.Get(GlobalData.Tags.MultiplayerCamera).GetComponent<MultiplayerCamera>();
		multiplayerCamera.addPlayerToCamera (this.transform, id );

		GuideArrows guide = GlobalData.Get(GlobalData.Tags.MultiplayerCamera).GetComponent<GuideArrows>();
		guide.RemoveArrow( this.gameObject );
	}

	/// <summary>
	/// Overwrites the remaining stun time instead of adding to it. The indicator is shown only on
	/// this copy, while ending the stun hides it on all peers.
	/// </summary>
	public void Stun( float duration )
	{
		stunTime = duration;
		stunned = true;
		stunnedIndicator.SetActive( true );
	}

	/// <summary>
	/// A new slow replaces both the duration and the modifier of any active slow.
	/// </summary>
	public void Slow( float duration, float speedMod )
	{
		slowTime = duration;
		slowMod = speedMod;
		slowed = true;
	}

	private void ConditionChecks()
	{
		StunConditionCheck();
		SlowConditionCheck();
	}

	private void StunConditionCheck()
	{
		if ( stunned )
		{
			// The stun ends on the first frame the timer drops below zero, and the hide is then
			// sent to every peer.
			stunTime -= Time.deltaTime;
			if ( stunTime < 0 )
			{
				stunned = false;
				DisableStunVisual();
			}
		}
	}
	
	private void SlowConditionCheck()
	{
		if ( slowed )
		{
			slowTime -= Time.deltaTime;
			if ( slowTime < 0 )
			{
				slowMod = 1f;
				slowed = false;
			}
		}
	}

	private void NetworkUpdate()
	{
		if ( locallyControlled )
		{
			NetworkTransform();
			
			if ( !isNotMoving )
				NetworkAnimation();
		}
	}

	public void DisableStunVisual()
	{
		networkView.RPC("DisableStunVisualInternal", RPCMode.All );
	}
	
	[RPC]
	private void DisableStunVisualInternal()
	{
		stunnedIndicator.SetActive( false );
	}

	private void NetworkTransform()
	{
		// Sent every frame to the other peers, which set position, rotation and velocity directly
		// with no smoothing.
		networkView.RPC("ReceiveNetworkTransformUpdate", RPCMode.Others, transform.position, transform.rotation, 
			transform.rigidbody.velocity, isNotMoving);
	}

	[RPC]
	private void ReceiveNetworkTransformUpdate( Vector3 position, Quaternion rotation, Vector3 velocity, bool isNotMovingIn )
	{

		transform.position = position;
		transform.rotation = rotation;
		transform.rigidbody.velocity = velocity;
		isNotMoving = isNotMovingIn;

	}

	private void NetworkAnimation()
	{
		// Sends the current frame and row of both the legs and the torso so remote copies show the
		// same cells.
		networkView.RPC( "ReceiveNetworkAnimationUpdate", RPCMode.Others, 
		                legSpriteControl.GetFrame(), legSpriteControl.GetRow(), 
		                torsoSpriteControl.GetFrame(), torsoSpriteControl.GetRow() ); 
	}

	[RPC]
	private void ReceiveNetworkAnimationUpdate( int legFrame, int legRow, int torsoFrame, int torsoRow )
	{
		legSpriteControl.SetFrameAndRow( legFrame, legRow );
		torsoSpriteControl.SetFrameAndRow( torsoFrame, torsoRow );
	}

	private void StopAnimations()
	{
		torsoSpriteControl.IsNotMoving();
		legSpriteControl.IsNotMoving();
	}

	public int GetStartingHealth()
	{
		return startingHealth;
	}

	public string GetStartingWeaponName()
	{
		return defaultStartingWeapon.id;
	}

	public void AssignPlayerId( string id )
	{
		this.id = id;
	}

	public void AssignViewId( NetworkViewID viewID )
	{
		networkView.viewID = viewID;
	}

	/// <summary>
	/// The player is locally controlled when a server is given a server-controlled player or a
	/// client is given a client-controlled one. Every other case leaves it remote.
	/// </summary>
	public void AssignNetworkControl( bool controlledByServer )
	{
		if ( Network.isServer && controlledByServer )
		{
			locallyControlled = true;
		}
		else if ( Network.isClient && !controlledByServer )
		{
			locallyControlled = true;
		}
		else if ( Network.isClient && controlledByServer )
		{
			locallyControlled = false;
		}
		else
		{
			locallyControlled = false;
		}
	}

	public string GetPlayerId()
	{
		return id;
	}

	public GameObject GetWeaponPivot()
	{
		return weaponPivot;
	}

	public float GetDizziness()
	{
		return dizziness;
	}


}
