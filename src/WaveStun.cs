/*
 * A weapon that fires a burst of numWaves Wave objects spaced waveGap seconds apart, while
 * following its holder's position and yaw. fire starts a burst only when none is running: it
 * spawns the first wave at once and stuns the owner for firingTime + 0.5 s. After the last wave,
 * chargeTime counts down before firing clears and another burst can start.
 */
using UnityEngine;
using System.Collections.Generic;

public class WaveStun : Weapon {

	public float stunAngle;
	public float maxStunRadius;
	float minStunRadius;

	public float chargeTime;
	float timer;
	float firingTime;
	bool firing;
	bool recharge;

	public int numWaves;
	public float waveGap;
	float gapTimer;

	List<Wave> waves;
	int currWave;

	public GameObject wavePrefab;

	public override void Init()
	{
		waves = new List<Wave>();
		currWave = 0;

		// Example: 3 waves with a 0.4 s gap give 0.8 s between the first and last wave, so the
		// owner is stunned for 1.3 s. Init has to run after numWaves and waveGap are set.
		firingTime = (numWaves - 1) * waveGap;

		base.Init();
	}

	// Update is called once per frame
	protected override void Update () 
	{
		if (!pickupScript.isEnabled) {

			transform.position = entityHoldingWeapon.transform.position;
			transform.rotation = Quaternion.Euler(new Vector3(0f, entityHoldingWeapon.transform.eulerAngles.y, 0));
			
			Debug.DrawLine (transform.position, transform.position + transform.forward * 2f, Color.green);

			if (firing) {
				// currWave counts the waves spawned in this burst.
				if(currWave < numWaves)
				{
					if(gapTimer <= 0)
					{
						CreateWave();
						gapTimer = waveGap;
					}
					gapTimer -= Time.deltaTime;
				}else
				{
					recharge = true;
				}

				if(recharge)
				{
					// The recharge only starts after the last wave, so a burst locks the weapon
					// for about firingTime + chargeTime.
					timer -= Time.deltaTime;
					if(timer < 0)
					{
						recharge = false;
						firing = false;
						// This drops only the list references; each Wave still destroys itself by
						// distance.
						ClearWaves();
					}
				}
			}
			base.Update();
		}
	}

	void CreateWave()
	{
		waves.Add(((GameObject)Instantiate(wavePrefab)).GetComponent<Wave>());
		// Indexing by currWave relies on the list holding exactly the waves of this burst, which
		// the clear at the end of each burst keeps true.
		waves[currWave].Init(this, maxStunRadius);
		
		currWave++;
		gapTimer = waveGap;
	}

	public override void fire()
	{
		if (!firing) {
			firing = true;

			currWave = 0;
	
			timer = chargeTime;

			CreateWave ();

			timer = chargeTime;
			gapTimer = waveGap;

			// The owner is held in place during the burst, with the stun visual hidden.
			GlobalData.GetPlayerObjFromId(playerIdOfOwner).Stun(firingTime + .5f);
			GlobalData.GetPlayerObjFromId(playerIdOfOwner).DisableStunVisual();
		}
	}

	public override void setInfo(GameObject firingEntity)
	{
		base.setInfo(firingEntity);
	}

	public void ClearWaves()
	{
		waves.Clear ();
	}

	public void WaveDied(Wave wave)
	{
		Debug.Log ("Wave died");
		waves.Remove (wave);
	}
}
