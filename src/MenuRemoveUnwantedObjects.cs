/*
 * On start, finds the scene object named ServerHolder and destroys it.
 */
using UnityEngine;

public class MenuRemoveUnwantedObjects : MonoBehaviour {

    // Use this for initialization
    void Start() {
        GameObject server = GameObject.Find("ServerHolder");
        Destroy(server);
    }
}
