using UnityEngine;

/// <summary>
/// Health network.
/// </summary>
public abstract class HealthNetwork : MonoBehaviour{
	// Reference to the HealthHandler
	protected HealthHandler healthHandler;

	/// <summary>
	/// Must run before any member that uses healthHandler.
	/// </summary>
	public virtual void Init(HealthHandler healthHandler)
	{
		this.healthHandler = healthHandler;
	}

	/// <summary>
	/// Player takes damage
	/// </summary>
	/// <param name="id">Player id.</param>
	/// <param name="damage">Damage.</param>
	public abstract void PlayerDamaged(int id, int damage);
	/// <summary>
	/// Players are identified by an int id across all these calls.
	/// </summary>
	public abstract void PlayerDamagedInternal(int id, int damage);

	/// <summary>
	/// Player heals
	/// </summary>
	/// <param name="id">Player id.</param>
	/// <param name="amount">Amount.</param>
	public abstract void PlayerHealed(int id, int amount);
	public abstract void PlayerHealedInternal(int id, int amount);

	/// <summary>
	/// Player gets stunned
	/// </summary>
	/// <param name="id">Player id.</param>
	/// <param name="duration">Duration.</param>
	public abstract void PlayerStunned(int id, float duration);
	/// <summary>
	/// Duration is a float, unlike damage and heal amounts, which are ints.
	/// </summary>
	public abstract void PlayerStunnedInternal(int id, float duration);

	/// <summary>
	/// Player gets slowed
	/// </summary>
	/// <param name="id">Player id.</param>
	/// <param name="duration">Duration.</param>
	/// <param name="slowMod">Slow mod.</param>
	public abstract void PlayerSlowed(int id, float duration, float slowMod);
	/// <summary>
	/// slowMod travels alongside duration, so both must be passed together.
	/// </summary>
	public abstract void PlayerSlowedInternal(int id, float duration, float slowMod);

	/// <summary>
	/// Player died
	/// </summary>
	/// <param name="id">Player id.</param>
	public abstract void PlayerDied(int id);
	public abstract void PlayerDiedInternal(int id);
}
