using UnityEngine;

public class bloodDrop : MonoBehaviour {
	
	public float lifespan;
	public spriteSheetAnimation anim;
	
	// Use this for initialization
	void Start () {
		
		// The integer overload picks a row from 0 to 7.
		anim.SetCurrentRow(Random.Range(0,8));
	}
	
	// Update is called once per frame
	void Update () {
		
		// After 35 s the animation is switched off.
		lifespan += Time.deltaTime;
		
		if(lifespan > 35)
		anim.enabled = false;
		
	}
	
	
}
