/*
 * Holding the ability keeps a growing sight object active and holds the player's speed at zero.
 * Each UseAbility call adds one to duration, starting from 2 when idle, and each Update grows the
 * scale up to maxScale and takes one off. It lasts only while calls keep coming about once per
 * frame. At zero, Update hides the sight, restores speed and clears secondSight every frame.
 */
using UnityEngine;

public class SecondSight : Ability {

    public GameObject sight;
    public float startingScale;
    public float maxScale;
    public float growthRate;

    private int duration;
    private float scale;

    private float defaultSpeed;

    private Player player;

    private PhaseShift phaseShift;

    // Use this for initialization
    protected void Start () {
        id = "secondSight";
        player = transform.GetComponent<Player>();
        defaultSpeed = player.GetMovementSpeed();
        scale = startingScale;
    }
    
    // Update is called once per frame
    void Update () {
        if(duration > 0){
            scale += growthRate * Time.deltaTime;

            if(scale > maxScale){
                scale = maxScale;
            }

            sight.transform.localScale = Vector3.one * scale;
            duration--;
        }else{
            sight.SetActive(false);
            player.AdjustMovementSpeed(defaultSpeed);
            player.secondSight = false;
        }
    }

    public override void UseAbility(){

        if(duration == 0){

            player.secondSight = true;
             
            player.AdjustMovementSpeed(0f);
            sight.SetActive(true);

            scale = startingScale;
            sight.transform.localScale = Vector3.one * startingScale;
            // From idle, one call gives 2 + 1 = 3, which lasts three frames.
            duration = 2;
        }
        
        duration++;

    }


}
