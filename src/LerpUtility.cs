/*
 * Maps progress in 0..1 through a sine ease-out or a quadratic ease-in.
 */
using UnityEngine;

public class LerpUtility {
	public static float Spherical(float time) {
		return Mathf.Sin(time * Mathf.PI/2);
	}
	
	public static float Quadratic(float time) {
		return time * time;
	}
}
