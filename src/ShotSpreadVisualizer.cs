/*
 * After each shot, draws the current spread cone with a line renderer and fades it out. Fire sets
 * alpha to 1, and Update then re-reads the weapon's spread and lerps alpha toward 0.
 */
using UnityEngine;

public class ShotSpreadVisualizer : MonoBehaviour {

	public LineRenderer lines;
	public Weapon weapon;

	public float radius;

	public Color color;
	Vector3 pos;
	float maxAng;

	float alpha;

	void Start () {
	
	}

	void Update () {
		if (alpha > 0) {

			UpdateLines();

			alpha = Mathf.Lerp(alpha, 0, Time.deltaTime * .7f);
			color.a = alpha;
			lines.SetColors(color, color);
		}
	}

	void UpdateLines () {
		CalculatePoints();
		lines.SetPosition(0, pos);
		// Points 0 and 2 are mirror images across z. Example: maxAng 30 and radius 2 give (1, 0,
		// 1.73) and (-1, 0, 1.73).
		pos.x *= -1;
		lines.SetPosition(2, pos);
	}

	void CalculatePoints () {
		maxAng = weapon.GetMaxSpreadAngle();
		pos.x = Mathf.Sin(maxAng * Mathf.Deg2Rad) * radius;
		pos.z = Mathf.Cos(maxAng * Mathf.Deg2Rad) * radius;
	}

	public void Fire() {
		alpha = 1;
	}
}
