using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Camera movement.
/// </summary>
public class cameraMovement : MonoBehaviour {

	/// <summary>
	/// Focal point Transform.
	/// </summary>
	public Transform player;

	/// <summary>
	/// The player one view port.
	/// </summary>
	public Rect playerOneViewPort;
	
	/// <summary>
	/// The player two view port.
	/// </summary>
	public Rect playerTwoViewPort;

	/// <summary>
	/// The player three view port.
	/// </summary>
	public Rect playerThreeViewPort;

	/// <summary>
	/// The player four view port.
	/// </summary>
	public Rect playerFourViewPort;

	/// <summary>
	/// The monster view port.
	/// </summary>
	public Rect monsterViewPort;

	/// <summary>
	/// The view port sets.
	/// </summary>
	public static Dictionary<string, Rect> viewPortSets;

	/// <summary>
	/// The tracking speed.
	/// </summary>
	public float trackingSpeed = 5.0f;

	/// <summary>
	/// Default height.
	/// </summary>
	public float defaultHeight = 15f;

	/// <summary>
	/// Use this for initialization.
	/// </summary>
	void Start () {
		Debug.Log ("Start Camera");
		initViewPortDict ();
	}

	/// <summary>
	/// Update is called once per frame.
	/// </summary>
	void Update () {
		// Follows the player on x and z only and keeps its own height.
		transform.position = Vector3.Lerp (transform.position, 
		                                   new Vector3(player.position.x, 
            		                       transform.position.y, player.position.z), 
		                                   Time.deltaTime * trackingSpeed);
	}

	/// <summary>
	/// Sets the size of the view port.
	/// </summary>
	/// <param name="playerTag">Player tag.</param>
	public void setViewPort(string playerTag) {
		// The static dictionary is rebuilt from this instance's rects on every call.
		initViewPortDict ();
		// Throws KeyNotFoundException for any tag other than p1 to p5.
		camera.rect = viewPortSets [playerTag];
		Debug.Log ("ViewPort " + viewPortSets [playerTag].ToString());
	}

	/// <summary>
	/// Resets the position.
	/// </summary>
	public void resetPos() {
		Vector3 targetPosition = player.transform.position;
		targetPosition.y = defaultHeight;
		// Snaps to the player with no easing.
		transform.position = targetPosition;
	}

	/// <summary>
	/// Inits the view port dict.
	/// </summary>
	private void initViewPortDict() {
		viewPortSets = new Dictionary<string, Rect>();
		viewPortSets ["p1"] = playerOneViewPort;
		viewPortSets ["p2"] = playerTwoViewPort;
		viewPortSets ["p3"] = playerThreeViewPort;
		viewPortSets ["p4"] = playerFourViewPort;
		// p5 is the monster's viewport.
		viewPortSets ["p5"] = monsterViewPort;
	}
}
