/*
 * Grows the object uniformly by scaleRate per second, starting from its x scale, and fades the
 * material alpha by alphaFadeRate per second. Once the scale passes scaleCuttoff the object is
 * deactivated.
 */
using UnityEngine;

public class Ping : MonoBehaviour {

	public bool alphaFade;
	public float scaleRate = 1.3f, scaleCuttoff = 100f;
	public float alphaFadeRate = 1.0f;
	private float scale, alpha;
	private Color color;

	void Start () {
		alpha = 1.0f;
		color = renderer.material.color;
	}
	
	void Update () {

		scale = transform.localScale.x + scaleRate * Time.deltaTime;
		transform.localScale = new Vector3(scale, scale, scale);

		alpha -= alphaFadeRate * Time.deltaTime;
		color.a = alpha;
		renderer.material.color = color;

		if (scale > scaleCuttoff) {
			gameObject.SetActive(false);
		}

	}
}
