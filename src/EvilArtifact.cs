/*
 * Drives an artifact that spawns health orbs aimed at the interacting player on a cooldown and
 * takes damage through its child ObjectHP. Once the guide arrows are ready, clients highlight it
 * and show its health indicator. The parameterless Disable only reports to ItemHandler. The
 * overload taking a bool spawns the destruction effect and debris, removes the health arrow and
 * deactivates the object.
 */
using UnityEngine;

public class EvilArtifact : InteractionObject
{
    public Renderer mainRenderer;
    public Material highlightMaterial;
    public GameObject healthOrb;
    public GameObject destructioEffect;
    public GameObject debris;
    GameObject currentOrb;
    bool setup = false;
    GuideArrows arrows;
    public ProgressIndicator healthIndicator;
    ObjectHP objectHP;

    // Use this for initialization
    void Start ()
    {
        arrows = GlobalData.Get(GlobalData.Tags.MultiplayerCamera).GetComponent<GuideArrows>();
        objectHP = GetComponentInChildren<ObjectHP>();
    }
    // Update is called once per frame
    void Update ()
    {
        // The setup flag makes this run once, and only after GuideArrows reports its arrows
        // initialised, since the health indicator is attached to an arrow.
        if(!setup && arrows.ArrowsInitilized)
        {
            setup = true;
            if(Network.isClient)
            {
                Highlight();
                objectHP.SetupHealthIndicator();
            }
        }
    }
    
    public override void Interaction(Player player) 
    {
        // cooldown starts at zero, so the first call spawns an orb at once; after that, one orb
        // comes per cooldownMax seconds of accumulated calls.
        cooldown -= Time.deltaTime;

        if(cooldown < 0)
        {
            currentOrb = Instantiate(healthOrb, 
                new Vector3(transform.position.x, transform.position.y + 1.0f, transform.position.z), 
                Quaternion.identity) as GameObject;
            currentOrb.GetComponent<HealthOrb>().SetTarget(player);
            cooldown = cooldownMax;
        }
    }
    
    public override void Disable()
    {
        ItemHandler.EvilArtifactDisabled(this);
    }

    /// <summary>
    /// Performs the actual teardown, removing the health arrow before the object is deactivated.
    /// </summary>
    public override void Disable(bool overLoad)
    {
        Instantiate(destructioEffect,
                new Vector3(transform.position.x,transform.position.y + 1.0f, transform.position.z),
                Quaternion.identity);

        Instantiate(debris, transform.position, Quaternion.identity);
        objectHP.DisableHealthIndicator();

        gameObject.SetActive(false);
        isEnabled = false;
    }

    public void Highlight()
    {
        mainRenderer.material = highlightMaterial;
    }
    
    public void TakeDamage(int damage)
    {
        objectHP.TakeDamage(damage);
    }

    public override void EnterInteraction(Collider other)
    {
        base.EnterInteraction(other);
        // Checks the literal Player tag rather than tagsThatCanInteract, so artifact range is
        // reported only for objects tagged Player.
        if (isEnabled && other.tag.Equals("Player"))
        {
            Player player = other.GetComponent<Player>();
            player.EnterArtifactRange();
        }
    }

    public override void ExitInteraction(Collider other)
    {
        base.ExitInteraction(other);

        if (isEnabled && other.tag.Equals("Player"))
        {
            Player player = other.GetComponent<Player>();
            player.ExitArtifactRange();
        }
    }
}
