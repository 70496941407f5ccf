/*
 * Fades this object and all its child renderers between full opacity and hiddenAlpha. setToVisable
 * shows it for five Updates: the timer runs 4, 3, 2, 1, 0, and visibility drops at 0. Networked
 * clients force it visible every frame, so hiding happens only on the server or offline.
 */
using UnityEngine;

public class VisibilityHandeler : MonoBehaviour {
		
	bool visable;
	int timer;
	float alpha;

	public float hiddenAlpha = .5f;

	bool isMonster;
	
	
	// Use this for initialization
	void Start () {
		if (name.Contains ("werewolf")) {
			isMonster = true;
		}
	}
	
	// Update is called once per frame
	void Update ()
	{
		if (Network.isClient)
		{
			visable = true;
		}
		else if(isMonster)
		{
		}
		if (visable) {
			timer--;
			SetRendererVisible (gameObject);
		}else{
			SetRendererHidden (gameObject);

		}

		// The timer starts at 0, so without setToVisable the object hides on its first Update.
		if (timer < 1)
			visable = false;
	}

	public void SetRendererVisible(GameObject obj)
	{
		// The color is written only when the root's alpha is below 1.
		if (obj.renderer.material.color.a < 1) {

			alpha = 1;
			SetRendererAlpha(obj, alpha);
			
		}
	}

	public void SetRendererHidden(GameObject obj)
	{
		alpha = hiddenAlpha;
		SetRendererAlpha(obj, alpha);
	}

	public void SetRendererAlpha(GameObject obj, float alpha) {
		
		// The tint becomes white with the given alpha, replacing any other material color.
		obj.renderer.material.color = new Color(1, 1, 1, alpha);
		foreach (Renderer r in obj.GetComponentsInChildren<Renderer>())
		{
			r.material.color = new Color(1,1,1, alpha);
		}

	}

	public void setToVisable() {
		visable = true;
		timer = 5;
	}
}
