using UnityEngine;
using System.Collections.Generic;
using System;

/// <summary>
/// Spawns random items on free room tiles. The choices are made on the caller, and every peer
/// creates the same items through an RPC.
/// </summary>
public class ItemSpawner : MonoBehaviour 
{
	public GameObject[] items;
	private HouseGenerator generator;
	private Tile[,] tiles;
	private List<Vector2> validItemLocs;

	public void Start()
	{
	}

	public void Init(HouseGenerator generatorIn)
	{
		validItemLocs = new List<Vector2>();
		generator = generatorIn;
	}

	/// <summary>
	/// Keeps only tiles with no type that are inside a room and not obstructed. The list is never
	/// cleared, so calling this twice adds each tile again.
	/// </summary>
	public void FindOpenItemLocations()
	{
		tiles = generator.GetTiles();

		for (int i = 0; i < tiles.GetLength(0); i++) 
		{
			for (int j = 0; j < tiles.GetLength(1); j++) 
			{
				if(tiles[i,j].type == TileType.NONE && tiles[i,j].isInRoom && !generator.isTileObstructed(i,j))
				{
					validItemLocs.Add(new Vector2(i, j));
				}
			}
		}
	}

	public void SpawnItems(int number)
	{
		for (int i = 0; i < number; i++) 
		{
			int itemIndex = UnityEngine.Random.Range(0, items.Length);
			int locIndex = UnityEngine.Random.Range(0, validItemLocs.Count);

			Vector2 itemLocation = validItemLocs[locIndex];
			// Tile (i, j) maps to the centre of that tile in world space. For example, (3, 7)
			// becomes (3.5, 1, 7.5).
			Vector3 position = new Vector3(itemLocation.x + 0.5f, 1f, itemLocation.y + 0.5f);
			Quaternion rotation = Quaternion.AngleAxis(UnityEngine.Random.Range(0, 360), Vector3.up);
			
			// Removing the chosen location stops two items in one call from landing on the same
			// tile.
			validItemLocs.RemoveAt(locIndex);

			// The index, position and rotation are chosen once here and sent to all peers,
			// including this one, so every peer spawns the same item.
			networkView.RPC ("SpawnItem", RPCMode.All, itemIndex, position, rotation);
		}
	}

	[RPC]
	private void SpawnItem(int itemIndex, Vector3 position, Quaternion rotation)
	{
		//special case for health pack; ItemHandler method is called directly because constructor is hard to get at from here.
		//Instantiation order needs to happen in this order, but we need to differentiate the enums for the HUD, unfortunately.
		if (items [itemIndex].name.Contains ("HealthKit")) 
		{
			// Health packs are created only on the server, through ItemHandler. Weapons are
			// instantiated locally on every peer.
			if (Network.isServer) 
			{
				ItemHandler.SpawnHealthPack(position, rotation.eulerAngles);
			}
		}
		else 
		{
			GameObject itemGO = Instantiate (items [itemIndex], position, rotation) as GameObject;
			Weapon weapon = itemGO.GetComponent<Weapon> ();
			weapon.Init ();
			weapon.EnablePickup ();
			WeaponHandler.AddWeapon (weapon);
		}
	}

	//just for testing purposes; returns a random item from the list
	private GameObject SelectRandomItem()
	{
		return(items[UnityEngine.Random.Range(0,items.Length)]);
	}
}
