/*
 * A child hitbox of a Melee weapon. While the parent's swing timer is positive, it forwards
 * trigger contacts to Melee.MeleeHit, ignoring the holder's own collider. Players and monsters
 * count on both enter and stay, but NPCs count only on stay. Each collider is hit at most once per
 * swing, because the hit list is cleared only when the swing timer is at or below zero.
 */
using UnityEngine;
using System.Collections.Generic;

public class SubMelee : MonoBehaviour {

	public Melee parentScript;
	
	public float hitCooldownMax;
	bool swinging = false;
	
	List<Collider> recentlyHit = new List<Collider>();
	List<float> recentHitCountdown = new List<float>();
	
	void Start () {
		// The inspector value is replaced by the parent's cooldownMax at Start.
		hitCooldownMax = parentScript.cooldownMax;
	}
	
	protected virtual void Update()
	{
		if (parentScript.GetSwingTimer() <= 0) {
			recentlyHit.Clear();
			swinging = false;
		} else {
			swinging = true;
		}
	}

	protected void OnTriggerStay(Collider other)
	{
		// Don't trigger for the weapon holder
		if (other != parentScript.GetEntityHoldingWeapon().collider) {
			if (other.tag == "Player" || other.tag == "Monster" || other.tag == "NPC") {
				SubMeleeTrigger (other);
			}
		}
	}

	protected void OnTriggerEnter(Collider other)
	{
		// Don't trigger for the weapon holder
		if (other != parentScript.GetEntityHoldingWeapon().collider) {
			if (other.tag == "Player" || other.tag == "Monster") {
				SubMeleeTrigger (other);
			}
		}
	}

	void SubMeleeTrigger(Collider other)
	{
		// The swinging flag is refreshed in Update, so contacts are judged against the previous
		// Update's timer.
		if (!recentlyHit.Contains (other) && swinging) {
			parentScript.MeleeHit (other);
			AddToRecentHit (other);
		}
	}
	
	void AddToRecentHit(Collider other)
	{
		if(!recentlyHit.Contains(other))
		{
			recentlyHit.Add (other);
			recentHitCountdown.Add (hitCooldownMax);
		}
	}
}
