/*
 * Abstract contract for a player networking back end. It covers spawning investigators, players,
 * the monster and generic entities, plus firing and swapping weapons, blood splatter, stun
 * visuals, and transform and animation sync. Each of the seven non-spawn actions is declared as a
 * pair: a method and an Internal counterpart with the same parameters. The spawn methods have no
 * such counterpart.
 */
using UnityEngine;

public abstract class PlayerNetwork : MonoBehaviour {

    public abstract void SpawnInvestigators();
    /// <summary>
    /// View ids are typed as UnityEngine.Object rather than NetworkViewID, so the signature does
    /// not name the legacy network's id type.
    /// </summary>
    public abstract void SpawnPlayer(int characterId, int playerId, UnityEngine.Object viewID, Vector3 location, Quaternion rotation, bool serverControlled);

    public abstract void SpawnMonster();
    public abstract void SpawnEntity(GameObject prefab, int id, UnityEngine.Object viewID, Vector3 location, Quaternion rotation, bool serverControlled);

    public abstract void FireWeapon(int id);
    public abstract void FireWeaponInternal(int id);

    public abstract void SwapWeapon(int id);
    public abstract void SwapWeaponInternal(int id);

    public abstract void SwapToSecondary(int id);
    public abstract void SwapToSecondaryInternal(int id);

    public abstract void BloodSplatter(Vector3 position, Quaternion rotation);
    public abstract void BloodSplatterInternal(Vector3 position, Quaternion rotation);

    public abstract void DisableStunVisual(int id);
    public abstract void DisableStunVisualInternal(int id);

    /// <summary>
    /// Velocity travels alongside position and rotation, and isNotMovingIn carries whether the
    /// entity is standing still.
    /// </summary>
    public abstract void SyncTransform(int id, Vector3 position, Quaternion rotation, Vector3 velocity, bool isNotMovingIn);
    public abstract void SyncTransformInternal(int id, Vector3 position, Quaternion rotation, Vector3 velocity, bool isNotMovingIn);

    /// <summary>
    /// Legs and torso each get their own frame and row, so the two sprite layers can animate
    /// independently.
    /// </summary>
    public abstract void SyncAnimation(int id, int legFrame, int legRow, int torsoFrame, int torsoRow);
    public abstract void SyncAnimationInternal(int id, int legFrame, int legRow, int torsoFrame, int torsoRow);
}
