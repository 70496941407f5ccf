/*
 * A weapon pickup that, while enabled, tells objects tagged Player when they enter or leave its
 * range, instead of registering as their closest interaction.
 */
using UnityEngine;

public class WeaponPickup : InteractionObject
{
    public override void EnterInteraction(Collider other)
    {
        if (isEnabled && other.tag.Equals("Player"))
        {
            Player player = other.transform.GetComponent<Player>();
            player.InWeaponRange(gameObject);
        }
    }

    public override void ExitInteraction(Collider other)
    {
        if (isEnabled && other.tag.Equals("Player"))
        {
            Player player = other.transform.GetComponent<Player>();
            player.ExitWeaponRange(gameObject);
        }
    }

    /// <summary>
    /// Hides the base Disable rather than overriding it, so calls made through an InteractionObject
    /// reference still reach ItemHandler.
    /// </summary>
    public void Disable()
    {
        isEnabled = false;
    }

    public void Enable()
    {
        isEnabled = true;
    }
}
