using UnityEngine;

public class firePlace : InteractionObject {

	public GameObject firelight;
	GameObject fire;

	// Update is called once per frame
	void Update () 
	{
		//updates the cooldown the interaction.
		cooldown -= Time.deltaTime;
	}
	
	//creates a game object which becomes a fire object when the player interacts with it
	public override void Interaction(Player player)
	{
		if(cooldown < 0.0f)
		{
			// The first use spawns the fire 2 units above; later uses toggle it.
			if(fire == null)
			{
				fire = Instantiate(firelight,new Vector3(transform.position.x,transform.position.y + 2,transform.position.z),Quaternion.Euler(new Vector3(90,0,0))) as GameObject;
			}
			else if(!fire.activeSelf)
				fire.SetActive(true);
			
			else if(fire.activeSelf)
				fire.SetActive(false);
			
			// Update counts this down every frame, allowing a use every 2 s.
			cooldown = 2;
		}
	}
}
