/*
 * Tracks an artifact's hit points and its on-screen health arrow. On the server, player weapon
 * hits send damage through ItemHandler. TakeDamage, reached from EvilArtifact.TakeDamage, lowers
 * hp, and Update watches hp to run the destruction sequence. The guide arrow and its progress
 * indicator are created by the first server hit, or by the artifact's own setup on clients.
 */
using UnityEngine;
using System.Collections;

public class ObjectHP : MonoBehaviour
{
    public int hp;
    public int hpMax = 10;
    public GameObject hitEffect;
    public GameObject chargeCircle;
    public bool highlight;
    public EvilArtifact evilArtifactScript;
    ProgressIndicator healthIndicator;
    bool firstHit = true;
    bool setup = false;
	
	// Use this for initialization
	void Start ()
    {
        hpMax = GlobalData.GetStartingArtifactHealth();
        hp = hpMax;
	}
	
	// Update is called once per frame
	void Update ()
    {
	    // An hp of -100 marks a destruction already under way; once the sound started below has
	    // finished, the artifact is disabled. For example, 2 hp hit for 3 becomes -1, the next
	    // frame plays the sound and sets -100, and Disable follows when playback stops. Further
	    // damage only pushes hp lower, which keeps it in this branch.
	    if(hp < -99)
        {
            if(!audio.isPlaying)
            {
                evilArtifactScript.Disable();
            }
        }
        else if(hp < 1)
        {
            audio.Play();
            chargeCircle.SetActive(true);
            // Setting the marker means the sound and charge circle start only once, not on every
            // frame.
            hp = -100;
        }
	}

    public void WeaponHit(System.Collections.Hashtable hitinfo)
    {
        if((string)hitinfo["entityTag"] == "Player")
        {
            if(Network.isServer)
            {
                ItemHandler.DamageEvilArtifact(evilArtifactScript, (int)hitinfo["damage"]);
                Instantiate(hitEffect, transform.position, (Quaternion)hitinfo["rotation"]);
            }

            // Only the first server hit turns on highlighting and creates the arrow.
            if (firstHit && Network.isServer)
            {
                highlight = true;
                SetupHealthIndicator();
                firstHit = false;
            }

            if (highlight)
            {
                healthIndicator.DisplayProgress(hpMax, hp);
            }
        }
    }

    public void SetupHealthIndicator()
    {
        // The setup flag keeps the arrow from being added twice, since both the first server hit
        // and EvilArtifact's client setup call this.
        if(!setup)
        {
            setup = true;
            GuideArrows arrows = GlobalData.Get(GlobalData.Tags.MultiplayerCamera).GetComponent<GuideArrows>();
            arrows.AddArrow(gameObject);
            healthIndicator = arrows.GetAssociatedArrow(gameObject).GetComponentInChildren<ProgressIndicator>();
            healthIndicator.SetLastFrame();
        }
    }

    public void DisableHealthIndicator()
    {
        // The arrow is removed only when highlight was set, which the shown code does on the first
        // server hit.
        if(highlight)
        {
            GuideArrows arrows = GlobalData.Get(GlobalData.Tags.MultiplayerCamera).GetComponent<GuideArrows>();
            arrows.RemoveArrow(gameObject);
        }
    }

    public void TakeDamage(int damage)
    {
        hp -= damage;
    }
}
