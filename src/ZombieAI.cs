/*
 * A slow enemy that idles until GlobalData.players has four entries, then loads players p1 to p4
 * into slots. Each frame it picks a visible player, preferring the nearest. While that player is
 * within aggroDistance, it turns part of the way toward them and walks forward along its facing,
 * so its path curves in.
 */
using UnityEngine;

public class ZombieAI: MonoBehaviour {
	public int health = 3;
	public int damage = 1;	
	public float speed = 1f;
	private float rotationSpeed = 3;
	public float aggroDistance = 5f;
	private float timeUntilWakeUp = 5f;
	private GameObject targettedPlayer;
	private GameObject player1;
	private GameObject player2;
	private GameObject player3;
	private GameObject player4;
	private GameObject[] players;
	private Vector3 lookDir;
	private bool asleep;

	void Start () {
		players = new GameObject[4];
		// Rotation from physics is frozen, so only the Slerp in Update turns the zombie.
		rigidbody.freezeRotation = true;
		asleep = true;
	}
	
	void Update () {
		if(asleep && GlobalData.players.Count == 4)
		{
			WakeUp();
		}
		
	    // Before WakeUp all slots are null, so this returns false and the zombie stays put.
	    if(targetClosestPlayer())
	    {
	        if(Vector3.Distance(transform.position, targettedPlayer.transform.position) < aggroDistance)
	        {
	            lookDir = (targettedPlayer.transform.position - transform.position);
	            lookDir.y = 0;
	            transform.rotation = Quaternion.Slerp(transform.rotation, Quaternion.LookRotation(lookDir), rotationSpeed * Time.deltaTime);
	            transform.position += transform.forward * speed * Time.deltaTime;
	        }
	    }
		
	}
	
	bool canSeePlayer(GameObject player)
	{
	    RaycastHit hit;
	    hit = new RaycastHit();
	    Vector3 dir = player.transform.position - transform.position;
	    if(Physics.Raycast(transform.position, dir, out hit))
	    {
	        // Only a first hit tagged Player counts, so walls and other bodies in between block
	        // sight.
	        if(hit.transform.tag == "Player")
	        {
	            return true;     
	        }
	        return false;
	    }
	    return false;
	}
	
	void OnCollisionEnter(Collision collision)
	{
		if(collision.gameObject.tag == "Player")
		{
			Debug.Log("Eaten by zombeis");
		}
	}
	
	bool targetClosestPlayer()
	{
		bool targetVisible = false;
	    // The first non-null slot becomes the baseline target. Later slots win if visible and
	    // either nearer or the baseline is not visible, and 4 means no slot is filled.
	    int startLocation = 4;
	    
	    for(int i = 0; i < 4; i++)
	    {
	        if(players[i] != null)
	        {   
	            targettedPlayer = players[i];
	            startLocation = i + 1;
	            if(canSeePlayer(targettedPlayer))
	            {
	                targetVisible = true;
	            }
	            i = 4;
	        }
	    }

	    for(int i = startLocation; i < 4; i++)
	    {
	        // Example: with slot 0 unseen, slot 1 visible at 9 and slot 2 visible at 4, slot 1
	        // wins because the baseline is unseen, then slot 2 wins as nearer.
	        if(players[i] != null && (!targetVisible || Vector3.Distance(transform.position, targettedPlayer.transform.position) > Vector3.Distance(transform.position, players[i].transform.position)) && canSeePlayer(players[i]))
	        {
	            targettedPlayer = players[i];
	            targetVisible = true;
	        }
	    }
	    return targetVisible;
	}
	
	void WakeUp()    
	{
	   	asleep = false;
			
		// Each key p1 to p4 must be present, or the indexer throws; the Count check in Update does
		// not ensure these names.
		player1 = GlobalData.players["p1"].gameObject;
		player2 = GlobalData.players["p2"].gameObject;
		player3 = GlobalData.players["p3"].gameObject;
		player4 = GlobalData.players["p4"].gameObject;
		
		players[0] = player1;
		players[1] = player2;
		players[2] = player3;
		players[3] = player4;
	}
}
