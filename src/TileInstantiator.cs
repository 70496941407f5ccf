using UnityEngine;

public class TileInstantiator : MonoBehaviour 
{
	public GameObject[] prefabs = new GameObject[257];

	// Use this for initialization
	void Start () 
	{
	
	}
	
	// Update is called once per frame
	void Update () 
	{
	
	}

	/// <summary>
	/// Returns null instead of throwing when the index is out of range or the slot is empty, so
	/// callers must handle null.
	/// </summary>
	public GameObject InstantiateTile(int prefabIndex, Vector3 pos, Quaternion rot)
	{
		if(prefabIndex < prefabs.Length && prefabs[prefabIndex] != null)
		{
			return Instantiate(prefabs[prefabIndex], pos, rot) as GameObject;
		}
		else
		{
			//get some errors sometimes from procGen; 
			//probably an edge case where there isn't a possible tile to place.
			return null;
		}
	}
}
