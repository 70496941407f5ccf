/*
 * A stab variant of SubMelee. It keeps the parent at the pivot's yaw and resizes its BoxCollider
 * to match each animation frame. It switches both colliders off once the weapon has turned more
 * than rotationLimit degrees from its facing at the start of the stab, and restores them when the
 * swing ends.
 */
using UnityEngine;

public class StabSubMelee : SubMelee {
	
	public spriteSheetAnimation stabAnimation;
	/// <summary>
	/// Both arrays are indexed by animation frame, so they need an entry for every frame.
	/// </summary>
	public Vector3[] scaleForEachFrame;
	public Vector3[] positionForEachFrame;

	public bool fired;
	public bool damageOverride;
	Vector3 direction;
	public float rotationLimit;
	
	protected override void Update()
	{
		Stab ();

		base.Update ();
	}
	
	void Stab()
	{
		parentScript.transform.rotation = Quaternion.Euler(new Vector3(0f, parentScript.weaponPivot.rotation.eulerAngles.y, 0));
		
		// The swing is over, so the animation stops, the colliders come back if they were cut off,
		// and the next swing can record a fresh direction.
		if (parentScript.GetSwingTimer () <= 0f) {
			stabAnimation.IsNotMoving ();
			if(damageOverride){
				EnableCollider ();
				damageOverride = false;
			}
			fired = false;
		}else if (!fired) {
			fired = true;

			// The facing is captured once, on the first frame of a swing.
			direction = transform.forward;
		}
		
		if(fired && !damageOverride){
			float angleSwung = Vector3.Angle(direction, transform.forward);
			// Example: with rotationLimit 45, turning 50 degrees mid-stab disables hits until the
			// swing ends.
			if(angleSwung > rotationLimit){
				DisableCollider ();
				damageOverride = true;
			}
		}
		
		FitTransformToFrame ();
	}
	
	void FitTransformToFrame()
	{
		BoxCollider hitBox = GetComponent<BoxCollider>();
		hitBox.size = scaleForEachFrame[stabAnimation.GetFrame ()];
		hitBox.center = positionForEachFrame[stabAnimation.GetFrame ()];
	}
	
	void DisableCollider()
	{
		// Both the parent and this child move to the BulletCasing layer with colliders off;
		// EnableCollider restores the Entities layer.
		transform.parent.gameObject.layer = LayerMask.NameToLayer ("BulletCasing");
		transform.gameObject.layer = LayerMask.NameToLayer ("BulletCasing");
		transform.parent.collider.enabled = false;
		transform.collider.enabled = false;
	}
	
	void EnableCollider()
	{
		transform.parent.gameObject.layer = LayerMask.NameToLayer ("Entities");
		transform.gameObject.layer = LayerMask.NameToLayer ("Entities");
		transform.parent.collider.enabled = true;
		transform.collider.enabled = true;
	}
}
