/*
 * Base class for things players can interact with. Unity trigger events feed EnterInteraction and
 * ExitInteraction, which register or unregister this object as the player's closest interaction,
 * but only while it is enabled and the collider's tag is allowed. Subclasses override Interaction
 * for the effect and may replace the enter and exit hooks. The parameterless Disable reports to
 * ItemHandler, while Disable(bool) deactivates the object.
 */
using UnityEngine;

public class InteractionObject : MonoBehaviour
{
	public int id;
	public string prefabId;
	public bool isEnabled;
    public bool functionWhenHeld;
	protected float cooldown;
    public float cooldownMax;
    /// <summary>
    /// CheckTag compares these exactly; an empty array lets nothing interact.
    /// </summary>
    public string[] tagsThatCanInteract;
    public AudioClip useSound;

	void OnTriggerEnter(Collider other)
	{
        EnterInteraction(other);
	}
    
	void OnTriggerExit(Collider other)
	{
        ExitInteraction(other);
	}

	public virtual void Interaction(Player player)
	{

		Debug.Log ("This is an interaction");
	}
    
    public virtual void InteractionHeld(Player player)
    {
        // Held input reaches Interaction only for objects that set functionWhenHeld, so their
        // effects can build up frame by frame.
        if (functionWhenHeld)
        {
            Interaction(player);
        }
    }

	public virtual void EnterInteraction(Collider other)
	{
        // Both the enabled flag and the tag must pass before the Player component is looked up on
        // the collider.
        if (isEnabled && CheckTag(other.tag))
        {
            Player player = other.transform.GetComponent<Player>();
            player.EnterClosestInteraction(this);
        }
    }

	public virtual void ExitInteraction(Collider other)
	{
        if (isEnabled && CheckTag(other.tag))
        {
            Player player = other.transform.GetComponent<Player>();
            player.ExitClosestInteraction(this);
        }
    }

	public float GetCooldown()
	{
		return cooldown;
	}
    
	public float GetDistance(Vector3 otherPosition)
	{
		return Vector3.Distance (transform.position, otherPosition);
	}

    public bool CheckTag(string tag)
    {
        // Returns on the first match; a tag that is in no entry gives false.
        for(int i = 0; i < tagsThatCanInteract.Length; i++)
        {
            if(tag == tagsThatCanInteract[i])
            {
                return true;
            }
        }
        return false;
    }
    
    /// <summary>
    /// Deactivates nothing itself; the bool overload does the shutdown.
    /// </summary>
    public virtual void Disable()
    {
        ItemHandler.ItemDisabled(this);
    }

    public virtual void Disable(bool overLoad)
    {
        gameObject.SetActive(false);
        isEnabled = false;
    }

    protected void PlayUseSound()
    {
        MultiplayerCamera mc = GlobalData.Get(GlobalData.Tags.MultiplayerCamera).GetComponent<MultiplayerCamera>();
        mc.audio.PlayOneShot(useSound);
    }
}
