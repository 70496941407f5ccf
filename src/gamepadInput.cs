using UnityEngine;

public class gamepadInput : MonoBehaviour {
	
	public float movementSpeed = 0.1f;
	public float yHeight;
	public GameObject legs;
	
	public string legsHorizontalAxis = "Horizontal_p1";
	public string legsVerticalAxis = "Vertical_p1";
	
	public string torsoHorizontalAxis = "HorizontalLook_p1";
	public string torsoVerticalAxis = "VerticalLook_p1";

	protected float translationX;
	protected float lookX;
	protected float translationZ;
	protected float lookZ;
	
	//current animation control for sprite
	protected spriteSheetAnimation torsoSpriteControl;
	protected spriteSheetAnimation legSpriteControl;

	// Use this for initialization
	void Start () {
		torsoSpriteControl = transform.GetComponent<spriteSheetAnimation>();
		legSpriteControl = legs.transform.GetComponent<spriteSheetAnimation>();
	}
	
	// Update is called once per frame
	void Update () {
		
		// The 0.3 movement threshold applies after scaling. With movementSpeed 1, an axis value
		// must exceed 0.3.
		translationX = Input.GetAxis (legsHorizontalAxis) * movementSpeed;
		translationZ = Input.GetAxis (legsVerticalAxis) * movementSpeed;
		
		// The aim threshold of 0.1 is tested on the raw, unscaled axis.
		lookX = Input.GetAxis (torsoHorizontalAxis);
		lookZ = Input.GetAxis (torsoVerticalAxis);
		
		rigidbody.velocity = Vector3.zero;
		
		// yHeight becomes the y of both the velocity and the look target.
		Vector3 moveFinalV = new Vector3(translationX, yHeight, translationZ);
		Vector3 lookFinalV = new Vector3(lookX, yHeight, lookZ);
		
		// Movement and animation
		if ( Mathf.Abs(translationZ) > 0.3f || Mathf.Abs(translationX) > 0.3f )
		{
			rigidbody.velocity = moveFinalV;
			legs.transform.rotation = Quaternion.LookRotation(moveFinalV);
		}
		else
		{
			torsoSpriteControl.IsNotMoving();
			legSpriteControl.IsNotMoving();
		}
		
		// Aiming
		if ( Mathf.Abs(lookX) > 0.1f || Mathf.Abs(lookZ) > 0.1f )
		{
			// The look target is a point offset from the player, so LookAt turns toward the stick
			// direction.
			lookFinalV.x = transform.position.x + lookX;
			lookFinalV.z = transform.position.z + lookZ;
		}
		else
		{
			lookFinalV.x = 0;
			lookFinalV.z = 0;
		}
		
		lookFinalV.y = yHeight;
		
		// Zeroed coordinates mean no aim input, so the facing falls back to the movement vector,
		// and with neither stick held it is kept.
		if ( lookFinalV.x != 0 && lookFinalV.z != 0 ) {
			transform.LookAt(lookFinalV);
		} else if ( moveFinalV.x != 0 || moveFinalV.z != 0 ) {
			transform.rotation = Quaternion.LookRotation(moveFinalV);
		}
		
	}
}
