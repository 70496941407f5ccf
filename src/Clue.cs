/*
 * Logs a fixed debug message whenever a player interacts with it.
 */
using UnityEngine;

public class Clue : InteractionObject
{
	public override void Interaction (Player player)
	{
		Debug.Log ("This is a clue");
	}
}
