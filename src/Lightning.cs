/*
 * Produces lightning flashes by ramping the camera background colour and the bloom intensity. When
 * the countdown runs out, or Semicolon is pressed, it asks MultiplayerCamera to start lightning
 * with a random flash rate. NewLightning arms a flash: the buildup phase lerps toward the
 * lightning values until bloom is within 0.2 of its target and then plays thunder. The fade phase
 * lerps back until bloom is within 0.2 of its default, then restores the colour and draws the next
 * wait.
 */
using UnityEngine;

public class Lightning : MonoBehaviour {
	
	public Camera camera;
	public MultiplayerCamera multiCam;
	public Color lightningColor;
	
	public AudioClip thunder;
	
	public Bloom bloomEffect;
	public float targetBloomIntensity;
	
	//lightning flash rate range
	public float flashRateMin;
	public float flashRateMax;
	
	public float minTimeBetweenFlash;
	public float maxTimeBetweenFlash;
	
	public float buildupRate;
	
	float defaultBloomIntensity;
	float bloomIntensity;
	
	Color defaultColor;
	Color currentColor;
	
	
	float timeToNextLightning;

	
	bool lightning = false;
	bool lightningBuildup = false;
	
	float flashRate = 0;
	
	// Use this for initialization
	void Start () 
	{
		defaultColor = camera.backgroundColor;
		
		defaultBloomIntensity = bloomEffect.bloomIntensity;
		
		//set next time random
		timeToNextLightning = Random.Range(30,40);
		
		// Replaces whatever was assigned in the inspector with the MultiplayerCamera on this
		// object.
		multiCam = GetComponent<MultiplayerCamera>();
	}
	
	// Update is called once per frame
	void Update () 
	{
		
		//check stuff
		if(lightning)
		{
			if(lightningBuildup)
			{
				//buildup lighting
				bloomEffect.bloomIntensity = bloomIntensity;
				// buildupRate is a fraction per frame, not per second. At 0.5, a bloom going from
				// 0 toward 2 reads 1, 1.5, 1.75 and 1.875, so the buildup ends on the fourth
				// frame.
				bloomIntensity = Mathf.Lerp(bloomIntensity, targetBloomIntensity, buildupRate);
				
				camera.backgroundColor = currentColor;
				currentColor = Color.Lerp(currentColor, lightningColor, buildupRate);
				
				//is i there yet???
				if(Mathf.Abs(targetBloomIntensity - bloomIntensity) < 0.2f)
				{
					lightningBuildup = false;
					audio.PlayOneShot(thunder);
				}
			}else
			{
				//fade lighting back
				bloomEffect.bloomIntensity = bloomIntensity;
				// Unlike the buildup, the fade is scaled by deltaTime, so flashRate sets the speed
				// per second.
				bloomIntensity = Mathf.Lerp(bloomIntensity, defaultBloomIntensity, flashRate * Time.deltaTime);
				
				camera.backgroundColor = currentColor;
				currentColor = Color.Lerp(currentColor, defaultColor, flashRate * Time.deltaTime);
				
				//is i there yet???
				if(Mathf.Abs(defaultBloomIntensity - bloomIntensity) < 0.2f)
				{
					lightning = false;
					camera.backgroundColor = defaultColor;
					timeToNextLightning = Random.Range(minTimeBetweenFlash, maxTimeBetweenFlash);
				}
			}
		}else
		{
			// The countdown only runs while no flash is active.
			timeToNextLightning -= Time.deltaTime;
			if(timeToNextLightning < 0)
			{
				SetupLightining();	
			}
		}
		
		//now forcing a lightning
		if(Input.GetKeyDown(KeyCode.Semicolon))
		{
			SetupLightining();	
		}
	}
	
	void SetupLightining()
	{
		multiCam.StartLightning(Random.Range(flashRateMin,flashRateMax));
	}
	
	public void NewLightning(float rate)
	{
		bloomEffect.enabled = true;
		flashRate = rate;
		lightning = true;
		lightningBuildup = true;
	}
	
	
}
