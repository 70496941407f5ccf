/*
 * Revives a downed player when another player holds the interaction long enough, filling a
 * progress display as the held time grows.
 */
using UnityEngine;

public class DownedPlayer : InteractionObject
{
    Player deadPlayer;
    public ProgressIndicator progress;
    public GameObject reviveEffect;
    
	// Use this for initialization
	public void Start ()
	{
        
	}
    
    public void SetDeadPlayer(Player player)
    {
        deadPlayer = player;
        // Makes InteractionHeld forward to Interaction, so each held frame adds its delta time to
        // cooldown.
        functionWhenHeld = true;
    }

    public override void Interaction (Player player)
	{
		cooldown += Time.deltaTime;
        Debug.Log("Cooldown: " + cooldown + "_____" + Time.time);
        
        progress.DisplayProgress(cooldownMax, cooldown);

        // For example, with cooldownMax at 3 and 60 frames per second, the revive comes after
        // about 180 held frames. The isEnabled check stops a revive once the object is no longer
        // enabled.
        if (cooldown > cooldownMax && isEnabled)
        {
            Instantiate(reviveEffect, new Vector3(transform.position.x, player.transform.position.y, transform.position.z), Quaternion.identity);
            HealthHandler.PlayerRevived(deadPlayer);
            ExitInteraction(player.transform.collider);
            Disable();
        }
    }

    public void SetArrow(GameObject arrow)
    {
        progress = arrow.GetComponentInChildren<ProgressIndicator>();
    }
}
