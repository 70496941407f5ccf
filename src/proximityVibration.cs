/*
 * Declares a component with no members, which adds no behavior.
 */
using UnityEngine;
using XInputDotNetPure;

public class proximityVibration : MonoBehaviour {
	
}
