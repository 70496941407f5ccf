/*
 * Callback shape for a light touching an object, and its three event phases.
 */
using UnityEngine;

public delegate void Light2DEvent(Light2D lightObject, GameObject objectInLight);
public enum LightEventListenerType { OnEnter, OnStay, OnExit };
