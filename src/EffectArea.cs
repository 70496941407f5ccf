using UnityEngine;

/*
 * Serves as a trigger to run the derived abilty script OnTriggerEnter, OnTriggerStay
 * 
 * This should be created as an empty GameObject item and will be responsible for checking to see if 
 * something is within range of the item. When an ability is created it has a line of insert that should
 * be included after it's instantiation. This is to initialize the parent ability script so that this script
 * can report back and use the ObjectInArea method to have the ability do something.
 */
public class EffectArea : MonoBehaviour
{
	public Ability parentScript;
	
	public string[] targetTag;
	
	/// <summary>
	/// Enter and Stay both report, so a target is passed to the ability on every physics step it
	/// overlaps.
	/// </summary>
	void OnTriggerEnter(Collider other) 
	{
		InTrigger(other);
	}
	
	void OnTriggerStay(Collider other) 
	{
		InTrigger(other);
	}
	
	/// <summary>
	/// parentScript must be assigned after instantiation; a target whose tag appears twice in
	/// targetTag is reported twice.
	/// </summary>
	private void InTrigger(Collider other)
	{
		for(int i = 0; i < targetTag.Length; i++)
		{
			if(other.tag == targetTag[i])
			{
				parentScript.ObjectInArea(other);
			}
		}
	}
}
