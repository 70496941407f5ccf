/*
 * A health pickup that sways through AttractMode. On its first use it heals the player by hpValue,
 * hides itself and hands off to ItemHandler.
 */
using UnityEngine;

public class HealthKit : InteractionObject
{
	public int hpValue = 8;
    
    private void Start()
    {
        transform.GetComponent<AttractMode>().Enable();
    }

    //Heals the player that touches it and disables this object
    public override void Interaction (Player player)
	{
        if (isEnabled)
        {
            HealthHandler.PlayerHeal(player, hpValue);
            PlayUseSound();
            gameObject.renderer.enabled = false;
            gameObject.collider.enabled = false;
            // Runs before isEnabled is cleared, because ExitInteraction only unregisters from the
            // player while the object is enabled.
            ExitInteraction(player.transform.collider);
            isEnabled = false;
            Disable();
        }
	}
}
