/*
 * A homing orb that turns toward its target player every frame and moves forward at speed units
 * per second. Touching that player's collider heals 1 on clients and deactivates the orb.
 */
using UnityEngine;

public class HealthOrb : MonoBehaviour
{
    Player target;
    public float speed = 1f;

	void Update ()
    {
        if (target.transform != null)
            {
            transform.LookAt(target.transform.position);
            transform.Translate(Vector3.forward * speed * Time.deltaTime);
           }
	}

    void OnTriggerEnter(Collider other)
    {
        if (target.collider == other)
        {
            if (Network.isClient)
            {
                HealthHandler.PlayerHeal(target, 1);
            }
            gameObject.SetActive(false);
        }
    }

    public void SetTarget(Player player)
    {
        target = player;
    }
}
