/*
 * Makes a radial 2D light flicker by sampling Perlin noise along time, at a random row for each
 * instance.
 */
using UnityEngine;

public class lightFlicker : MonoBehaviour {

	public Light2DRadial glow;
	public float minIntensity = 2.0f;
	public float maxIntensity = 4.0f;
	
	public float r;
	public float g;
	public float minA = 75.0f;
	public float maxA = 100.0f;
	public float a;

	float currentRadius = 0;
	
	float noiseOffset;

	// Use this for initialization
	void Start () {
		// A random row makes each light flicker out of step with the others.
		noiseOffset = Random.Range(0f, 65535.0f);
	}
	
	// Update is called once per frame
	void Update () {
		float noise = Mathf.PerlinNoise(noiseOffset,Time.time);
		
		glow.LightRadius = Mathf.Lerp(minIntensity, maxIntensity, noise);
		
		// The noise also drives the third colour channel between minA and maxA, while alpha stays
		// a.
		glow.LightColor = new Color(r,g,Mathf.Lerp(minA,maxA,noise), a);

	}
}
