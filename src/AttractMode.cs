/*
 * Sways its object back and forth about the Y axis while enabled. Each frame it turns swaySpeed
 * degrees per second in the current direction, and it flips direction once swayInterval seconds
 * have passed.
 */
using UnityEngine;

public class AttractMode : MonoBehaviour
{
	public float swaySpeed = 10f;
	public float swayArc = 30f;
	private float swayInterval;
	private int swayDirection = 1;
	float count;
    bool isEnabled;
    Vector3 Rotation;

	// Use this for initialization
	void Start ()
	{
		// With the defaults, 30 / 10 gives 3 seconds per sweep, so the object turns about 30
		// degrees away from its start and then back again.
		swayInterval = swayArc / swaySpeed;
        Rotation = new Vector3(0, swaySpeed, 0);
    }

	// Update is called once per frame
	void Update ()
	{
        if (isEnabled)
        {
            transform.Rotate(Rotation * swayDirection * Time.deltaTime);
            // count is checked before this frame's time is added, so a sweep can run one frame
            // past swayInterval.
            if (count > swayInterval)
            {
                swayDirection *= -1;
                count = 0;
            }
            count += Time.deltaTime;
        }
    }

    public void Enable()
    {
        isEnabled = true;
    }

    public void Disable()
    {
        isEnabled = false;
    }
}
