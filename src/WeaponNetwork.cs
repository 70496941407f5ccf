/*
 * Abstract contract for weapon networking. It covers creating weapons, giving players primary and
 * secondary weapons, swap requests, blunt-state requests and pickup spawns. Each is declared as a
 * method plus an Internal counterpart with the same parameters. Init stores the WeaponHandler in
 * the protected field for implementations to use, and the field is null until Init runs.
 */
using UnityEngine;

public abstract class WeaponNetwork : MonoBehaviour {

    protected WeaponHandler weaponHandler = null;

    public virtual void Init (WeaponHandler weaponHandler) {
        this.weaponHandler = weaponHandler;
    }

    public abstract void CreateWeapon(string weaponId);
    public abstract void CreateWeaponInternal(string weaponId);

    public abstract void GivePlayerWeapon(int playerId, int weaponIndex);
    public abstract void GivePlayerWeaponInternal(int playerId, int weaponIndex);

    public abstract void GivePlayerSecondaryWeapon(int playerId, int weaponIndex);
    public abstract void GivePlayerSecondaryWeaponInternal(int playerId, int weaponIndex);

    public abstract void SwapRequest(int playerId, int weaponIndex);
    public abstract void SwapRequestInternal(int playerId, int weaponIndex);

    /// <summary>
    /// The blunt flag comes first and the weapon index second. This request takes no player id,
    /// unlike the give and swap pairs.
    /// </summary>
    public abstract void BluntWeaponRequest(bool blunt, int weaponIndex);
    public abstract void BluntWeaponRequestInternal(bool blunt, int weaponIndex);

    public abstract void SpawnPickupWeapon(string weaponId, UnityEngine.Vector3 location);
    public abstract void SpawnPickupWeaponInternal(string weaponId, UnityEngine.Vector3 location);

}
