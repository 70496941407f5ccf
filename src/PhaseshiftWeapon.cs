using UnityEngine;

public class PhaseshiftWeapon : MonoBehaviour {

	Weapon weapon;

	public spriteSheetAnimation animationS;
	// Use this for initialization
	void Start () {
		weapon = GetComponent<Weapon>();
	}

	// Update is called once per frame
	void Update () {
		// Row 0 shows the blunt state, row 1 the sharp one.
		if(weapon.blunt)
		{
			animationS.SetCurrentRow(0);
		}else{
			animationS.SetCurrentRow(1);
		}
	}
}
