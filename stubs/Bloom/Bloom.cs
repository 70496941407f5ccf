// Stand-in for the Bloom image effect: it holds its intensity and enabled state; nothing is drawn.
using UnityEngine;

public class Bloom : MonoBehaviour
{
	public float bloomIntensity = 0.5f;
}
