// Stand-in for the 2D lights asset-store package: a light holds its colour; nothing is lit.
using UnityEngine;

public class Light2D : MonoBehaviour
{
	public Color LightColor = Color.white;
}
