using UnityEngine;

/// <summary>
/// Base for cooldown skills; subclasses count cooldown down in Update and fire only once it is
/// below zero.
/// </summary>
public class Ability : MonoBehaviour
{
	#region Public Variables
	public string id = "ability";
	public float cooldownMax = 5f;
	#endregion
	
	#region Protected Variables
	//If an ability is active, broadcasting an effect
	protected bool abilityActive = false;

	//How long the ability has been on cooldown since previously used
	protected float cooldown;
	#endregion
	
	#region Methods
	public virtual void UseAbility()
	{
	}
	
	/// <summary>
	/// Remaining cooldown; goes negative once the ability is ready.
	/// </summary>
	public virtual float GetCooldown()
	{
		return this.cooldown;
	}
	
	public virtual void ObjectInArea(Collider other)
	{
		//Do something when paired with EffectArea.cs
	}
	
	/// <summary>
	/// Zero still fails the strict "cooldown &lt; 0" checks until the next frame's decrement.
	/// </summary>
	public void ResetCooldown()
	{
		cooldown = 0;
	}
	#endregion
}
