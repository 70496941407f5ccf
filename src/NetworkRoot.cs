/*
 * Abstract root that owns one set of network service components and exposes them through virtual
 * getters, so subclasses can supply their own. Init loads the Resources prefab named prefix +
 * "InitNetwork", takes its InitNetwork component, initializes it with this root and parents it
 * under this object. The other five service fields start null and stay null unless a subclass
 * assigns them.
 */
using UnityEngine;

public abstract class NetworkRoot : MonoBehaviour {

    public string prefix;

    protected InitNetwork initNet;
    protected WeaponNetwork weaponNet;
    protected HealthNetwork healthNet;
    protected PlayerNetwork playerNet;
    protected GenerationNetwork generationNet;
    protected ItemNetwork itemNet;

    public virtual void Init() {
        // The prefix field picks which back end's prefab is loaded. A missing prefab leaves
        // networkObject null, and the next line then throws.
        GameObject networkObject = Instantiate(Resources.Load(prefix + "InitNetwork")) as GameObject;
        initNet = networkObject.GetComponent<InitNetwork>();
        initNet.Init(this);
        initNet.transform.parent = transform;
    }

    public virtual InitNetwork GetInitNetwork() {
        return initNet;
    }

    public virtual WeaponNetwork GetWeaponNetwork() {
        return weaponNet;
    }

    public virtual HealthNetwork GetHealthNetwork() {
        return healthNet;
    }

    public virtual PlayerNetwork GetPlayerNetwork() {
        return playerNet;
    }

    public virtual GenerationNetwork GetGenerationNetwork() {
        return generationNet;
    }

    public virtual ItemNetwork GetItemNetwork() {
        return itemNet;
    }
}
