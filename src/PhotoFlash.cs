/*
 * PhotoFlash sets alpha to 1 on every peer through an RPC, plays the flash sound and restarts
 * cooldown. Update fades the light's alpha, and an EffectArea reports players whose stun depends
 * on that alpha.
 */
using UnityEngine;

//Flash a light, stunning players in view of the flash area

public class PhotoFlash : Ability
{	
	#region Public Variables
	public float flashDecayRate = 1f;
	public float stunDuration = 3f;
	public Light2D light;
	#endregion
	
	#region Private Variables
	private float alpha;
	public AudioClip flash;
	private Color lightColor;
	
	public Collider flashArea;
	
	public LayerMask layerMask;
	#endregion
	
	#region Methods
	protected void Start()
	{
		id = "photoFlash";
		lightColor = light.LightColor;
	}
	
	void Update()
	{
		cooldown -= Time.deltaTime;
		if(alpha > 0)
		{
			lightColor.a = alpha;
			light.LightColor = lightColor;
			// With a decay rate of 1, the flash fades over one second, so the alpha > 0.8 stun
			// window lasts about 0.2 seconds.
			alpha -= flashDecayRate * Time.deltaTime;
		}
	}
	
	public override void UseAbility()
	{
		if(cooldown < 0)
		{
			networkView.RPC("UseAbilityInternal", RPCMode.All);
		}
	}
	
	[RPC]
	void UseAbilityInternal()
	{
		Debug.Log("Say Cheese!");
		alpha = 1;
		this.audio.PlayOneShot(flash);
		cooldown = cooldownMax;
	}
	
	public override void ObjectInArea(Collider other)
	{
		if(alpha > 0.8f && other.gameObject != gameObject)
		{
			Player p = other.GetComponent<Player>();
			// Anything on layerMask between the flasher and the target blocks the stun.
			if(!Physics.Linecast(transform.position, other.transform.position, layerMask))
			{
				HealthHandler.PlayerStunned(p, stunDuration);
			}
			
			Debug.Log("PHOTO FLASH SLOWED " + p.GetPlayerId() );
		}
	}
	#endregion
}
