/*
 * Makes a light's range jump at intervals. Start records the base range and a random initial
 * phase. Each time the timer passes twitchTime, Update sets the range to the base plus up to
 * rangeFlickerPercent of it either way: base 10 with 0.2 gives 8 to 12.
 */
using UnityEngine;

public class TwitchLight : MonoBehaviour {

	public float startRange;
	public float rangeFlickerPercent;
	
	public float currentTime = 0.0f;
	public float twitchTimeIn;
	private float twitchTime;
	public float twitchTimeVariationPercent;
	
	public Light light;
	
	// Use this for initialization
	void Start () {
		
		light = transform.GetComponent<Light>();
	
		if(light == null)
		{
			Debug.Log("FlickeringLight script attached to object without a light. Disabling script.");
			this.enabled = false;
		}
		else {
		startRange = light.range;
		
		twitchTime = twitchTimeIn;
		currentTime = Random.Range(0.0f, twitchTime);
		}
	}
	
	// Update is called once per frame
	void Update () {
	
		currentTime += Time.deltaTime;
		
		if(currentTime > twitchTime)
		{
			light.range = startRange + (startRange*Random.Range(-rangeFlickerPercent, rangeFlickerPercent));
			currentTime = 0.0f;
			// After the first jump, the interval is fixed at twitchTimeIn times
			// twitchTimeVariationPercent.
			twitchTime = twitchTimeIn * twitchTimeVariationPercent;
		}
	}
}
