using UnityEngine;

/// <summary>
/// Has no behaviour, because Start and Update are both empty.
/// </summary>
public class Monster : MonoBehaviour
{
    // Use this for initialization
    void Start ()
    {
    
    }
    
    // Update is called once per frame
    void Update ()
    {
    
    }
}
