/*
 * Charge-and-release scream cone. UseAbility sets fired and stuns the player for chargeMaxScale
 * seconds. Update then adds up the hold time and grows a charge template through three tiers,
 * sending the scale, damage tier and line color to every peer by RPC. Once the hold time passes
 * chargeMaxScale, ResetAttack switches every peer to firing and the player is stunned for a
 * second. The server then sends the growing cone scale each frame until AttackFinished restores
 * the cone, template and cooldown. ObjectInArea sends WeaponHit at most once per collider per
 * scream.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Random = UnityEngine.Random;

public class Scream : Ability {

    public AudioClip screamSound;
    /// <summary>
    /// Colliders already hit during the current firing. AttackFinished clears it.
    /// </summary>
    private List<Collider> recentlyHit = new List<Collider>();
    public Transform damageCone;
    public Transform chargeTemplate;
    public GameObject chargeEffect;

    /// <summary>
    /// Seconds the cone stays at full scale before the attack ends.
    /// </summary>
    private float attackLinger = 0.75f;
    public float coneScale;
    public float coneGrowRate = 3.5f;
    public float chargeMaxScale = 0.25f;
    public float templateScale;
    /// <summary>
    /// Damage for tier indexes 0 to 2, picked in ChargingInternal. A missing entry leaves damage
    /// unchanged.
    /// </summary>
    public int[] damgeTiers;

    public float chargeRateSlow;
    public float chargeRateFast;

    private float chargeDuration;

    public bool firing;
    public bool buttonHeld;
    private float holdDuration;
    private float holdDurationPrevious;

    private Player player;

    private int damage;

    /// <summary>
    /// One Hashtable is reused for every hit. ObjectInArea overwrites the id, tag and damage before
    /// each send.
    /// </summary>
    private Hashtable hitInfo;

    private LineRenderer line;
    public Color lineDefaultColor;
    private Color lineCurrentColor;

    public PhaseShift phaseShift;

    public bool fired;

	// Use this for initialization
	void Start(){
        id = "bansheeScream";
        coneScale = 0.1f;
        damageCone.transform.localScale = new Vector3(coneScale, 1, coneScale);
        templateScale = 0.01f;
        chargeTemplate.localScale = new Vector3(coneScale, 1, coneScale);
        line = chargeTemplate.GetComponentInChildren<LineRenderer>();
        lineCurrentColor = lineDefaultColor;
        player = GetComponent<Player>();

        chargeTemplate.gameObject.SetActive(false);

        hitInfo = new Hashtable();
        // damage is still 0 here because no tier has been picked yet.
        hitInfo["damage"] = damage;
        hitInfo["type"] = "generic";
        hitInfo["position"] = transform.position;
        hitInfo["rotation"] = transform.rotation;
    }
    
    // Update is called once per frame
    void Update(){
        // Keeps counting down even while ethereal. UseAbility only needs it below zero.
        cooldown -= Time.deltaTime;
        
        holdDurationPrevious = holdDuration;

        // While ethereal, both charging and cone growth pause.
        if(!phaseShift.IsEthereal()){

            if(fired) {
                holdDuration += Time.deltaTime;
            }

            // With chargeMaxScale 0.25: a template at or below 0.125 grows at the fast rate as
            // tier 0, and up to 0.25 it grows slowly as tier 1. Above that it stops growing and
            // sends tier 2. A Charging RPC goes out every frame.
            if(holdDuration > 0){
                if(holdDuration <= chargeMaxScale){
                    if(templateScale > chargeMaxScale){
                        lineCurrentColor.a = 1;
                        lineCurrentColor.r = 0.5f;
                        lineCurrentColor.g = 0.25f;
                        lineCurrentColor.b = 0.8f;
                        Charging(templateScale, 2, 0.5f, 0.25f, 0.8f, 1f);
                    }else if(templateScale > chargeMaxScale / 2){
                        lineCurrentColor.a = 0.66f;
                        lineCurrentColor.r = 0.33f;
                        lineCurrentColor.g = 0.16f;
                        lineCurrentColor.b = 0.5f;
                        templateScale += chargeRateSlow * Time.deltaTime;
                        Charging(templateScale, 1, 0.33f, 0.16f, 0.5f, 0.66f);
                    }else{
                        lineCurrentColor = lineDefaultColor;
                        lineCurrentColor.a = 0.33f;
                        lineCurrentColor.r = 0.16f;
                        lineCurrentColor.g = 0.08f;
                        lineCurrentColor.b = 0.25f;
                        templateScale += chargeRateFast * Time.deltaTime;
                        Charging(templateScale, 0, 0.16f, 0.08f, 0.25f, 0.33f);
                    }
                }else{
                    // Clearing fired stops holdDuration from growing, and ResetAttackInternal sets
                    // it to zero, so this branch does not run again.
                    ResetAttack();
                    fired = false;
                    HealthHandler.PlayerStunned(player, 1.0f);
                    player.DisableStunVisual();
                }
            }

            if(firing){
                coneScale += coneGrowRate * Time.deltaTime;
                // Only the server sends the cone scale. Other peers grow coneScale themselves, but
                // they resize the cone only through the RPC.
                if(Network.isServer){
                    GrowAttackCone(coneScale);
                }
            }
        }
    }

    public override void UseAbility(){
        if(cooldown < 0 && !phaseShift.IsEthereal()){

            UseAbilityInternal();
        }
    }

    private void GrowAttackCone(float newConeScale){
        networkView.RPC("GrowAttackConeInternal", RPCMode.All, newConeScale);
    }

    [RPC]
    private void GrowAttackConeInternal(float newConeScale){


        if (!audio.isPlaying)
        {

            // The sound starts with the first cone RPC and is not restarted while it is still
            // playing.
            audio.clip = screamSound;

            audio.Play();

        }


        // Scale is capped at 1. From 0.1 at coneGrowRate 3.5 it reaches 1 in about 0.26 s, then
        // stays for attackLinger seconds. The sent scale grows on past 1, so every peer reads the
        // same time lingered from it and finishes on the same call as the server.
        if(newConeScale > 1){
            float lingered = (newConeScale - 1) / coneGrowRate;
            newConeScale = 1;

            if (lingered > attackLinger)
            {
                AttackFinished();
            }
        }
        damageCone.transform.localScale = new Vector3(newConeScale, 1, newConeScale); 
        
    }

    private void ResetAttack(){
        networkView.RPC("ResetAttackInternal", RPCMode.All);
    }

    [RPC]
    private void ResetAttackInternal(){


        Debug.Log("~~~~~Reseting SCREAM attack. firing? " + firing);
        // Setting firing on every peer starts cone growth in Update and lets ObjectInArea deal
        // damage.
        firing = true;
        buttonHeld = false;
        holdDuration = 0;
        templateScale = 0.01f;
        chargeEffect.SetActive(false);
    }

    /// <summary>
    /// Runs on each peer once the lingered time goes past attackLinger.
    /// </summary>
    private void AttackFinished(){
        coneScale = 0.1f;
        attackLinger = 0.75f;
        firing = false;
        // The next UseAbility waits until cooldownMax seconds have passed.
        cooldown = cooldownMax;

        damageCone.transform.localScale = new Vector3(coneScale, 1, coneScale); 
        chargeTemplate.localScale = new Vector3(coneScale, 1, coneScale);
        recentlyHit.Clear();

        chargeTemplate.gameObject.SetActive(false);
    }

    private void Charging(float newScale, int damageTier, float chargeR, float chargeG, float chargeB, float chargeA){
        networkView.RPC("ChargingInternal", RPCMode.All, newScale, damageTier, chargeR, chargeG, chargeB, chargeA);
    }

    [RPC]
    private void ChargingInternal(float newScale, int damageTier, float chargeR, float chargeG, float chargeB, float chargeA){
        chargeTemplate.localScale = new Vector3(newScale, 1, newScale);
        // Guards against a missing array or a tier index outside it.
        if(damgeTiers != null && damageTier >= 0 && damageTier < damgeTiers.Length){
            damage = damgeTiers[damageTier];
        }

        lineCurrentColor.r = chargeR;
        lineCurrentColor.g = chargeG;
        lineCurrentColor.b = chargeB;
        lineCurrentColor.a = chargeA;

        // Start and end colors are the same, so the line keeps one tint.
        line.SetColors(lineCurrentColor, lineCurrentColor);


        chargeTemplate.gameObject.SetActive(true);
         
        chargeEffect.SetActive(true);
    }

    /// <summary>
    /// Runs only on the local peer. The stun holds the player still through the charge window, and
    /// DisableStunVisual hides its visual.
    /// </summary>
    private void UseAbilityInternal(){

        if(!phaseShift.IsEthereal()){
            fired = true;
            buttonHeld = true;
            HealthHandler.PlayerStunned(player, chargeMaxScale);
            player.DisableStunVisual();
        }

    }

    public override void ObjectInArea(Collider other){

        // Damage is dealt only while firing, and only once per collider until AttackFinished.
        if(firing && !recentlyHit.Contains(other)){
            Debug.Log("SCREAM is trying to do damage " + damage);

            hitInfo["entityID"] = player.GetPlayerId();
            hitInfo["entityTag"] = player.tag;
            hitInfo["damage"] = damage;
            // Reaches WeaponHit on other and its children. DontRequireReceiver avoids an error
            // when none exists.
            other.BroadcastMessage("WeaponHit", hitInfo, SendMessageOptions.DontRequireReceiver);

            recentlyHit.Add(other);
        }

    }

 }
