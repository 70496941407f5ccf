// Stand-in for the 2D lights asset-store package: a radial light holds its colour and radius.
using UnityEngine;

public class Light2DRadial : Light2D
{
	public float LightRadius = 1f;
}
