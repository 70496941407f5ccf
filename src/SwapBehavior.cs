/*
 * An Ability on the player: its swap button trades the primary and secondary weapons, and it maps
 * weapon ids to pose rows.
 */
using UnityEngine;

public class SwapBehavior : Ability
{
	protected Player player;

	// Use this for initialization
	void Start () {
		player = transform.GetComponent<Player>();
	}

	public virtual void SwapButtonBehavior() {
		player.SwapToSecondary();
	}

	public virtual int GetIndexOfNewWeaponPose(string id)
	{
		// "handgun" uses row 1; every other id uses row 0.
		if (id == "handgun") return 1;
		return 0;
	}
}
