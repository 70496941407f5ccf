/*
 * A charging enemy that idles until GlobalData.players has four entries, then loads players p1 to
 * p4. Each frame it targets the nearest visible player. Within aggroDistance it turns toward that
 * player and builds up a charge counter, then rushes forward along its facing until a second
 * counter runs out or it collides with something.
 */
using UnityEngine;

public class RammerAI : MonoBehaviour {
	public int health = 5;
	public int damage = 2;	
	public float speed = 10f;
	private float rotationSpeed = 6f;
	public float aggroDistance = 25f;
	
	private float chargeAttackTime;
	private float chargingTime;
	
	private GameObject targettedPlayer;
	private GameObject player1;
	private GameObject player2;
	private GameObject player3;
	private GameObject player4;
	private GameObject[] players;
	
	private Vector3 lookDir;
	private bool charging;
	private bool asleep;

	void Start () {
		charging = false;
		players = new GameObject[4];
		// Physics may move the body but not rotate it; turning happens only through
		// transform.rotation.
		rigidbody.freezeRotation = true;
		asleep = true;
	}
	
	void Update () {
		if(asleep && GlobalData.players.Count == 4)
		{
			WakeUp();
		}
		
	    if(targetClosestPlayer())
	    {
	        if(Vector3.Distance(transform.position, targettedPlayer.transform.position) < aggroDistance && !charging)
	        {
	            lookDir = (targettedPlayer.transform.position - transform.position);
	            lookDir.y = 0;
	            transform.rotation = Quaternion.Slerp(transform.rotation, Quaternion.LookRotation(lookDir), rotationSpeed * Time.deltaTime);
	            // The counters grow by 0.01 per frame, not per second, so a charge starts after
	            // roughly 100 frames of aiming and lasts roughly 100 frames, whatever the frame
	            // rate.
	            chargeAttackTime += 0.01f;
	        }
	        else
	        {
	            // Leaving range, or charging, resets the aim counter, so aiming must be unbroken.
	            chargeAttackTime = 0;
	        }
			
	        if(chargeAttackTime > 1)
	        {
	            charging = true;
	            chargeAttackTime = 0;
	        }
			
			if(charging)
			{
				transform.position += transform.forward * speed * Time.deltaTime;
				chargingTime += 0.01f;
			}
			
			if(chargingTime > 1)
			{
				charging = false;
				chargingTime = 0;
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
	        // Counts only when the first thing the ray hits is tagged Player or enemy, so a wall
	        // in between blocks sight.
	        if(hit.transform.tag == "Player" || hit.transform.tag == "enemy")
	        {
	            return true;     
	        }
	        return false;
	    }
	    return false;
	}
	
	void OnCollisionEnter(Collision collision)
	{
	    charging = false;
	    chargingTime = 0;
		if(collision.gameObject.tag == "Player")
		{
		}
	}
	
	bool targetClosestPlayer()
	{
		bool targetVisible = false;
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

	    // Later slots replace the target only when they are nearer than the current target and
	    // visible; setting i to 4 above ends the first loop at the first filled slot.
	    for(int i = startLocation; i < 4; i++)
	    {
	        if(players[i] != null && Vector3.Distance(transform.position, targettedPlayer.transform.position) > Vector3.Distance(transform.position, players[i].transform.position) && canSeePlayer(players[i]))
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
