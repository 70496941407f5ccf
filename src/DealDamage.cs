/*
 * Sends a hit description to player objects that this collider touches, and logs contacts with
 * walls and doors. A collider that was just hit stays on a cooldown for 15 Update frames, so a
 * contact that lasts across physics steps deals one hit per cooldown rather than one per step. The
 * same hitInfo table is reused and refreshed for every hit.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class DealDamage : MonoBehaviour {
    protected Hashtable hitInfo;
	
	public int damage = 2;
   
   	/// <summary>
   	/// recentlyHit and recentHitCountdown are parallel lists: countdown entry i belongs to collider
   	/// i, so entries must be added to and removed from both lists together.
   	/// </summary>
   	private List<Collider> recentlyHit = new List<Collider>();
   	private List<int> recentHitCountdown = new List<int>();
      

	void Start()
    {
        hitInfo = new Hashtable();
        // damage is copied here once, so changing the field after Start leaves the table's value
        // unchanged.
        hitInfo["damage"] = damage;
        hitInfo["type"] = "generic";
        hitInfo["position"] = transform.position;
        hitInfo["rotation"] = transform.rotation;
	}

	void Update()
	{
		// count down and remove from list
		for (int it = recentHitCountdown.Count-1; it >= 0; it--)
		{
			recentHitCountdown[it]--;
			if(recentHitCountdown[it] < 1)
			{
			   // Iterating from the end means RemoveAt shifts only entries already visited, so no
			   // entry is skipped.
			   recentHitCountdown.RemoveAt(it);
			   recentlyHit.RemoveAt(it);
			}
		}
	}

    
    void OnCollisionStay(Collision collision)
    {
		
        if (!recentlyHit.Contains(collision.collider))
        {
			
            Trigger(collision.collider);
            AddToRecentHit(collision.collider);
        }
		
    }
    
	void AddToRecentHit(Collider other)
	{
		if (!recentlyHit.Contains (other))
		{
		   recentlyHit.Add(other);
		   recentHitCountdown.Add(15);
		}
	}
   
    protected void Trigger(Collider other)
    {
        hitInfo["position"] = transform.position;
        hitInfo["rotation"] = transform.rotation;
		
        // Player Hit
        if (other.tag.Equals(GlobalData.Tags.Player.ToString()))
        {
            Player player = other.GetComponent<Player>();
            // Skips hits on this object itself and on trigger colliders; receivers get a reference
            // to the shared table, which the next hit overwrites.
            if (player.gameObject != gameObject && !other.collider.isTrigger)
            {
                hitInfo["entityID"] = GlobalData.GetMonster().GetPlayerId();
                hitInfo["entityTag"] = transform.tag;
                // Tell the player they are hit
                other.BroadcastMessage("WeaponHit", hitInfo, SendMessageOptions.DontRequireReceiver);
            }
        }
        // Wall or Door hit
        else if (other.tag.Equals("Wall") || other.tag.Equals("Door"))
        {
            Debug.Log("Weapon hit a wall or door");
        }
    }
}
