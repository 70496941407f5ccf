/*
 * Base for spawned minions, providing an overridable Init hook and network view id assignment.
 */
using UnityEngine;

public class Minion : MonoBehaviour {
    public virtual void Init()
    {

    }

	void Update () {
	
	}

    public void AssignViewId(NetworkViewID viewId)
    {
        networkView.viewID = viewId;
    }
}
