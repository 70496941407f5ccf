/*
 * On Awake, exposes statically a pad-0 Xbox controller, replaced by a keyboard controller when not
 * connected.
 */
using UnityEngine;

public class InputManager:MonoBehaviour
{
    static public AController p1;
    void Awake()
    {
        p1 = gameObject.AddComponent<XboxController>();
        p1.Init(0);
        if (!p1.IsConnected)
        {
            Destroy(p1);
            p1 = gameObject.AddComponent<KeyboardController>();
            p1.Init(0);
        }
    }
}
