/*
 * Drives a ghost minion on its owning peer and streams its state to the other peers. Every
 * updateTargetsEveryXTimesteps frames it picks the nearest living player within aggroDistance. It
 * then chases that player only while the flashlight's yaw is not nearly opposite its own, and sets
 * its alpha to 0.2 while it is. OnSerializeNetworkView sends the position and the target's
 * position from the owner, and receivers copy the position and turn to face the target.
 */
using UnityEngine;

public class GhostAI : Minion 
{
	public float speed = 1f;
	private float rotationSpeed = 3f;

	public float aggroDistance = 10f;
	public float fieldOfView = 68f;
	private Player targettedPlayer;
	private Player player1;
	private Player player2;
	private Player player3;
	private Player player4;
	private GameObject targettedPlayerSight;
	private Player[] players;
	private Vector3 lookDir;
	private Color color;
	private float closestPlayerDistance;
	public int updateTargetsEveryXTimesteps = 10;

    public override void Init()
    {
		RetrievePlayerReferences();
		transform.GetComponent<spriteSheetAnimation>().SetCurrentRow(3);
        // Pointing the sight at the ghost itself marks that no target is chosen yet; the chase
        // test checks for this, and playerSeesGhost then compares the ghost with itself, giving a
        // zero angle.
        targettedPlayerSight = gameObject;
    }
   
   	void RetrievePlayerReferences()
	{
		players = GlobalData.GetPlayers();
	}

	void Start()
	{
	   	color.r = 1;
		color.g = 1;
		color.b = 1;
	}

	void Update()
	{
		// Only the owning peer moves the ghost; the other peers get its position and facing from
		// OnSerializeNetworkView.
		if(networkView.isMine)
		{
			if(Time.frameCount % updateTargetsEveryXTimesteps == 0)
				closestPlayerDistance = targetClosestPlayer();
			
			// closestPlayerDistance can be up to updateTargetsEveryXTimesteps frames old, so the
			// live distance to the target is checked again before moving.
			if(targettedPlayerSight != gameObject && closestPlayerDistance < aggroDistance && Vector3.Distance(transform.position, targettedPlayer.transform.position) < aggroDistance && !playerSeesGhost(targettedPlayerSight))
	    	{
				transform.LookAt(targettedPlayer.transform.position);

	       		transform.position += transform.forward * speed * Time.deltaTime;
	    	}
			if(playerSeesGhost(targettedPlayerSight))
			{
				color.a = 0.2f;

				renderer.material.color = color;
			}
			else
			{
				color.a = 1.0f;
				renderer.material.color = color;
			}
		}
	}
	
	bool canSeePlayer(GameObject player)
	{
		return false;
	}
	
	bool playerSeesGhost(GameObject player)
	{
		// True when the two yaws differ by more than 170 degrees, that is, when they point nearly
		// opposite ways; yaws of 10 and 185 differ by 175, so the ghost counts as seen.
		if (Mathf.Abs(Mathf.DeltaAngle(player.transform.rotation.eulerAngles.y, transform.rotation.eulerAngles.y)) > 170)
		{
			return true;
		}
		return false;
	}
	
	void OnCollisionEnter(Collision collision)
	{
		if(collision.gameObject.tag == "Player")
		{
		}
	}

	float targetClosestPlayer() {
		// Starting just past aggroDistance means only players nearer than that can become the
		// target. If none is, that value is returned and the previous target is kept.
		float closestPlayerDistance = aggroDistance + 1f; // just greater than aggro distance

		// find closest living player

		for(int i = 0; i < players.Length; i++)
		{
			float playerDistance = Vector3.Distance(transform.position, players[i].transform.position);
			if (playerDistance < closestPlayerDistance && HealthHandler.GetHealth(players[i]) > 0)
			{
				// set target to closest player
				targettedPlayer = players[i];
				// The sight reference is the target's child named flashlight, whose yaw
				// playerSeesGhost compares with the ghost's.
				targettedPlayerSight = targettedPlayer.transform.Find("flashlight").gameObject;

				closestPlayerDistance = playerDistance;
			}
		}

		return closestPlayerDistance;
	}

	void OnSerializeNetworkView(BitStream stream, NetworkMessageInfo info)
	{
		if (stream.isWriting)
		{
			// send position to clients
			Vector3 playerPosition = transform.position;
			stream.Serialize(ref playerPosition);

			// send target to clients
			if (targettedPlayer != null) // in case the original target died
			{
				Vector3 targettedPlayerPosition = targettedPlayer.transform.position;
				stream.Serialize(ref targettedPlayerPosition);
			}
			else
			{
				Vector3 noTargetPosition = Vector3.zero;
				stream.Serialize(ref noTargetPosition);
			}
		}
		else
		{
			// position
			Vector3 receivedPosition = Vector3.zero;
			stream.Serialize(ref receivedPosition);
			transform.position = receivedPosition;

			// targetted player position
			Vector3 receivedTargettedPos = Vector3.zero;
			stream.Serialize(ref receivedTargettedPos);
			// The writer sends Vector3.zero when there is no target, so a zero value keeps the
			// current facing.
			if (receivedTargettedPos != Vector3.zero)
			{
				transform.LookAt(receivedTargettedPos);
			}
		}
	}
	
}
