/*
 * Timed speed boost. When the cooldown is below zero, UseAbility sends an RPC so every peer
 * multiplies the player's speed by boostFactor, shows the trail and resets duration and cooldown.
 * Update counts both down in seconds and restores the default speed once duration runs out. For
 * example, speed 5 with boostFactor 2 becomes 10 for three seconds.
 */
using UnityEngine;

public class WolfCharge : Ability {

    public GameObject speedTrail;
    public float boostFactor = 2f;

    public float durationMax = 3f;
    private float duration;

    private float defaultSpeed;
    private Player player;

	// Use this for initialization
	protected void Start () {

        id = "wolfCharge";

        player = transform.GetComponent<Player>();

        // Captured once in Start. Both the boost and the reset are based on it.
        defaultSpeed = player.GetMovementSpeed();

	}
	
	// Update is called once per frame
	void Update () {
        if(duration > 0f){
            duration -= Time.deltaTime;
        }else{
            player.AdjustMovementSpeed(defaultSpeed);
            speedTrail.SetActive(false);
        }

        cooldown -= Time.deltaTime;
	}

    public override void UseAbility(){
        if(cooldown < 0){
            networkView.RPC("UseAbilityInternal", RPCMode.All);
        }
    }

    [RPC]
    private void UseAbilityInternal(){


        
        player.AdjustMovementSpeed(defaultSpeed*boostFactor);
        speedTrail.SetActive(true);
        duration = durationMax;
        cooldown = cooldownMax;

    }
}
