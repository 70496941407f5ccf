/*
 * Regenerates health on the server only. While health is above 0 and below the maximum, it heals 1
 * point each time more than regenRate seconds have passed.
 */
using UnityEngine;

public class healthRegen : MonoBehaviour {

	public Player player;

	public float regenRate;
	private int maxHP;
	private float regenCount;
	private float currentHP;

	// Use this for initialization
	void Start () {
		player = transform.GetComponent<Player>();
		maxHP = player.GetStartingHealth();
	}
	
	// Update is called once per frame
	void Update () {

		if ( Network.isServer )
		{
			regenCount += Time.deltaTime;
			
			currentHP = HealthHandler.GetHealth ( player );
			
			if ( currentHP < maxHP && currentHP > 0 )
			{
				if ( regenCount > regenRate ) {
					HealthHandler.PlayerHeal ( player, 1 );
					regenCount = 0.0f;
				}
				
			}
			else
			{
				// The timer resets at full health or zero health, so regeneration starts over once
				// healing is possible again.
				regenCount = 0;
			}
			
		}
		
	}

	public void SetHealthMax( int max )
	{
		maxHP = max;
	}
}
