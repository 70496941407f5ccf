/*
 * Marks its own GameObject in Start so it survives scene loads.
 */
using UnityEngine;

public class DontDestroyOnLoad : MonoBehaviour
{
	void Start()
	{
		DontDestroyOnLoad(this.gameObject);
	}
}
