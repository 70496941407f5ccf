using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class HouseGenerator : MonoBehaviour 
{
	public float density = 0.08f;
	public int evilArtifacts = 6;
	public int rows = 100;
	public int cols = 100;
	public int minRoomSize = 3;
	public int maxRoomSize = 18;
	
	public GameObject wallPrefab, doorPrefab, nullPrefab, floorPrefab, evilArtifactPrefab; 
	public Dictionary<string, GameObject> tilePrefabsDict;
	public MapFileReader mapFileReader;
	public TileMaterialManager tileMaterialMgr;
	public NetworkInit networkInit;
	public Transform levelBase;
	public bool networking = false;
	public TileInstantiator tileInstantiator;
	public GameObject invisibleWall;
	
	private Tile[,] tiles;
	
	public string[] tilePrefabNames = {"wall", "door", "null", "grass", "floor"};
	
	//Parameters for hallway and rectangular room generation
	public float hallwayFrequency = 0.1f;
	public float roomFrequency = 0.9f;
	
	/// <summary>
	/// Indexed by the 0–255 wall-neighbour mask built in Generate. Its 32 rows of 8 give one
	/// material index per mask.
	/// </summary>
	private int[] wallTileMappings = 
	{
		1,2,1,2,2,4,2,5,
		1,2,1,2,2,4,2,5,
		2,3,2,3,4,6,4,7,
		2,3,2,3,5,8,5,9,
		1,2,1,2,2,4,2,5,
		1,2,1,2,2,4,2,5,
		2,3,2,3,4,6,4,7,
		2,3,2,3,5,8,5,9,
		2,4,2,4,3,6,3,8,
		2,4,2,4,3,6,3,8,
		4,6,4,6,6,10,6,11,
		4,6,4,6,7,11,7,12,
		2,4,2,4,3,6,3,8,
		2,4,2,4,3,6,3,8,
		5,7,5,7,8,11,8,13,
		5,7,5,7,9,12,9,14,
		1,2,1,2,2,4,2,5,
		1,2,1,2,2,4,2,5,
		2,3,2,3,4,6,4,7,
		2,3,2,3,5,8,5,9,
		1,2,1,2,2,4,2,5,
		1,2,1,2,2,4,2,5,
		2,3,2,3,4,6,4,7,
		2,3,2,3,5,8,5,9,
		2,5,2,5,3,7,3,9,
		2,5,2,5,3,7,3,9,
		4,8,4,8,6,11,6,12,
		4,8,4,8,7,13,7,14,
		2,5,2,5,3,7,3,9,
		2,5,2,5,3,7,3,9,
		5,9,5,9,8,12,8,14,
		5,9,5,9,9,14,9,15
	};
	/// <summary>
	/// Indexed by the same 0–255 neighbour mask. Gives the Y rotation in degrees for the wall tile.
	/// </summary>
	private int[] wallRotationMappings =
	{
		90,180,0,180,270,180,270,180,90,180,0,180,270,180,270,180,0,180,0,0,
		270,180,270,180,0,0,0,0,270,180,270,180,180,180,180,180,270,180,270,180,
		90,180,0,180,270,180,270,180,0,180,0,180,270,180,270,180,0,0,0,0,270,
		180,270,180,90,90,90,90,90,90,270,90,90,90,90,90,90,90,270,90,0,0,0,0,
		270,90,270,180,0,0,0,0,270,270,270,270,90,90,90,90,90,90,90,90,90,90,
		90,90,90,90,90,90,0,0,0,0,270,0,270,90,0,0,0,0,270,0,270,270,270,180,
		270,180,270,180,90,180,270,180,270,180,270,180,0,180,0,180,270,180,270,
		180,0,180,0,0,270,180,270,180,180,180,180,180,270,180,270,180,90,180,
		90,180,270,180,270,180,0,180,0,180,270,180,270,180,0,180,0,180,270,180,
		270,180,90,90,90,90,270,90,270,90,90,90,90,90,90,90,270,90,0,0,0,0,270,
		90,270,180,0,0,0,0,270,180,270,180,90,90,90,90,90,90,270,90,90,90,90,90,
		90,90,90,90,0,0,0,0,270,90,270,90,0,0,0,0,270,0,270,90,270,0
	};
	
	private float percentageDone; //Ranges from 0 to 1
	
	/// <summary>
	/// Maps a room id to the room ids reachable through one door. Entries are kept symmetric.
	/// </summary>
	private Dictionary<int, List<int>> roomAdjacencyMap;
	/// <summary>
	/// Holds a node index into the hallway graph per tile, or -1.
	/// </summary>
	private int[,] hallBuildNodes;
	
	private Transform tilesHolder, entitiesHolder;
	public GameObject gameMgr, dataPackage;

	void Start() 
	{
	}
	
	public void Init()
	{
		Debug.Log("House Generator Init");
		// Overrides the inspector value.
		evilArtifacts = GlobalData.numberOfEvilArtifacts;
		roomAdjacencyMap = new Dictionary<int, List<int>>();
		dataPackage = GlobalData.Get(GlobalData.Tags.DataPackage);
		gameMgr = GlobalData.Get(GlobalData.Tags.StateManager);
		networkInit = GlobalData.Get(GlobalData.Tags.NetworkInit).GetComponent<NetworkInit>();
		transform.GetComponent<MapFileReader>().Init();
		
		// The dictionary must exist before any buffered instantiateDoor RPC is handled.
		TilePrefabsDictInit();
		
		// The holders are looked up only when levelBase was not assigned beforehand.
		if(levelBase == null)
		{
			levelBase = GameObject.Find("Level").transform;
			
			tilesHolder = levelBase.Find("MainFloor").Find("Tiles");
			entitiesHolder = levelBase.Find("MainFloor").Find("Entities");
		}
	}
	
	//Generates the actual house (tiles, entities, houseinfo), but does not make it visible.
	public IEnumerator Generate() 
	{
		Debug.Log("Generating House. Is networking on: " + (Network.isClient || Network.isServer));
		Debug.Log("House Generation Networking bool: " + networking);
		Debug.Log("Does House Generation have valid networkInit object: " + !(networkInit == null));
		//Sets up level array
		tiles = mapFileReader.LoadBaseMap();
		cols = tiles.GetLength(0);
		rows = tiles.GetLength(1);
		// Sent before any tile, and buffered so late joiners also get the border.
		networkView.RPC("instantiateBorderColliders", RPCMode.AllBuffered, cols, rows);
		// Example: a 100×100 map with density 0.08 gives 800 placement attempts.
		int iterations = (int)(rows * cols * density);
		// The loop yields about 500 times.
		// Example: 800 attempts give 1.6, so it yields whenever i passes 1.6, 3.2 and so on. With
		// fewer than 500 attempts it yields nearly every iteration.
		float attemptsPerYield = iterations / 500.0f;
		Debug.Log("Percent: " + attemptsPerYield);
		int currentChunk = 1;
		
		int evilRoomCount = 0;
		for(int i = 0; i < iterations; i++)
		{
			int randVal = 0;
			
			// Random.Range(int, int) excludes its max. While the quota is unmet, 10–12 all become
			// EVIL, a 3-in-13 chance. After that, 0–9 never picks EVIL.
			if(evilRoomCount < evilArtifacts)
			{
				randVal = Random.Range(0, 13);
				if(randVal > 10)
					randVal = 10;
			}
			else
				randVal = Random.Range(0, 10);
			
			switch(randVal)
			{
				case 0:
					addRoomByType(Room.RoomType.KITCHEN);
					break;
				case 1:
					addRoomByType(Room.RoomType.BATHROOM);
					break;
				case 2:
					addRoomByType(Room.RoomType.BEDROOM);
					break;
				case 3:
					addRoomByType(Room.RoomType.LIVING_ROOM);
					break;
				case 4:
					addRoomByType(Room.RoomType.CLOSET);
					break;
				case 5:
					addRoomByType(Room.RoomType.COURTYARD);
					break;
				case 6:
					addRoomByType(Room.RoomType.OTHER);
					break;
				case 7:
					addRoomByType(Room.RoomType.STUDY);
					break;
				case 8:
					addRoomByType(Room.RoomType.TREASURE);
					break;
				case 9:
					addRoomByType(Room.RoomType.WINE);
					break;
				case 10:
					// Only a placed room counts. A failed attempt still uses up the iteration.
					if( addRoomByType(Room.RoomType.EVIL) )
						evilRoomCount++;
					break;
			}
			
			// Read while the coroutine runs.
			percentageDone = (float)i / (float)iterations;
			if(i > attemptsPerYield * currentChunk)
			{
				currentChunk++;
				yield return null;
			}
		}
		
		// Order matters. Buried walls are cleared first, then room ids are assigned, and
		// addCyclicDoorConnections reads those ids.
		removeExtraWalls();
		generateRoomMap();
		addCyclicDoorConnections();

		//Converts level array to gameObjects
		for(int i = 0; i < cols; i++) 
		{
			for(int j = 0; j < rows; j++) 
			{
				GameObject instantiatePrefab = null;
				Vector3 instantiatePos = new Vector3();
				Quaternion instantiateRot = Quaternion.identity;
				short materialIndex = 0;
				
				// This is an 8-bit mask of wall neighbours: 128 (i-1,j-1), 64 (i,j-1), 32
				// (i+1,j-1), 16 (i+1,j), 8 (i+1,j+1), 4 (i,j+1), 2 (i-1,j+1), 1 (i-1,j). Cells
				// outside the grid count as non-wall. Example: walls only at i-1 and i+1 give 1 +
				// 16 = 17.
				int wallSurroundings = 0;
				
				if(tiles[i,j].type == TileType.WALL)
				{	
					if(i-1 >= 0 && j-1 >= 0 && tiles[i-1,j-1].type == TileType.WALL)
						wallSurroundings += 128;			
					if(j-1 >= 0 && tiles[i,j-1].type == TileType.WALL)
						wallSurroundings += 64;
					if(i+1 < cols && j-1 >= 0 && tiles[i+1,j-1].type == TileType.WALL)
						wallSurroundings += 32;			
					if(i+1 < cols && tiles[i+1,j].type == TileType.WALL)
						wallSurroundings += 16;
					if(i+1 < cols && j+1 < rows && tiles[i+1,j+1].type == TileType.WALL)
						wallSurroundings += 8;
					if(j+1 < rows && tiles[i,j+1].type == TileType.WALL)
						wallSurroundings += 4;	
					if(i-1 >= 0 && j+1 < rows && tiles[i-1,j+1].type == TileType.WALL)
						wallSurroundings += 2;		
					if(i-1 >= 0 && tiles[i-1,j].type == TileType.WALL)
						wallSurroundings += 1;		
					
					instantiatePrefab = wallPrefab;
					instantiatePos = new Vector3(i + 0.5f, 0.05f, j + 0.5f);
					// The mask indexes both tables, so their order must match the bit weights
					// above.
					instantiateRot = Quaternion.Euler(0,wallRotationMappings[wallSurroundings],0);
					materialIndex = (short)wallTileMappings[wallSurroundings];
				}					
				else if(tiles[i,j].type != TileType.DOOR)
				{
					// imageId 0 means the template gave no image, so the manager's default
					// material for the type is used.
					materialIndex = tiles[i,j].imageId;
					if(materialIndex == 0)
					{
						materialIndex = tileMaterialMgr.GetTileMaterialIndex(tiles[i,j].type);
					}
					switch(tiles[i,j].orientation)
					{
						case Direction.N:
							instantiateRot = Quaternion.identity;
							break;
						case Direction.E:
							instantiateRot = Quaternion.Euler(0, -90, 0);
							break;
						case Direction.W:
							instantiateRot = Quaternion.Euler(0, 90, 0);
							break;
						case Direction.S:
							instantiateRot = Quaternion.Euler(0, 180, 0);
							break;
					}
					
					if(tiles[i,j].type == TileType.WALL)
					{
						instantiatePos = new Vector3(i + 0.5f, 1.5f, j + 0.5f);
						instantiatePrefab = wallPrefab;
					}
					else if(tiles[i,j].type == TileType.FLOOR)
					{
						instantiatePos = new Vector3(i + 0.5f, 0.05f, j + 0.5f);
						instantiatePrefab = floorPrefab;
					}
					else if(tiles[i,j].type == TileType.GRASS)
					{
						instantiatePrefab = null;
					}
					else if(tiles[i,j].type == TileType.NONE)
					{
						instantiatePos = new Vector3(i + 0.5f, 0.05f, j + 0.5f);
						instantiatePrefab = nullPrefab;
					}
				}
				else if(tiles[i,j].type == TileType.DOOR) 
				{
					instantiatePrefab = doorPrefab;
					// Reads i±1 and j±1 without bounds checks, so a door must never sit on the
					// grid border.
					if(tiles[i-1,j].type != TileType.WALL)
					{
						if(tiles[i+1,j].type == TileType.WALL)
						{
							instantiatePos = new Vector3(i + 0.5f, 1.5f, j);
							instantiateRot = Quaternion.Euler(0, 180, 0);
						}
						else if(tiles[i,j+1].type == TileType.WALL)
						{
							instantiatePos = new Vector3(i, 1.5f, j + 0.5f);
							instantiateRot = Quaternion.Euler(0, -90, 0);
						}
						else if(tiles[i,j-1].type == TileType.WALL)
						{
							instantiatePos = new Vector3(i, 1.5f, j + 0.5f);
							instantiateRot = Quaternion.Euler(0, 90, 0);
						}
					}
					else
					{
						// A wall on the left means the door runs along x and sits on the tile's j
						// edge. Otherwise the side wall picks the facing.
						instantiatePos = new Vector3(i + 0.5f, 1.5f, j);
						instantiateRot = Quaternion.identity;
					}
				}
				// Locally, objects are created and parented here. With networking, buffered RPCs
				// make every peer, including late joiners, build the same tiles. Grass creates
				// nothing on either path.
				if(instantiatePrefab != null)
				{
					if(!networking)
					{
						GameObject prefabObj = (GameObject)Instantiate(instantiatePrefab, instantiatePos, instantiateRot);
						prefabObj.transform.parent = tilesHolder;
						prefabObj.renderer.material = tileMaterialMgr.GetTileMaterial(materialIndex);
						
						// A door tile gets a separate floor tile beneath it with the FLOOR
						// material.
						if(tiles[i,j].type == TileType.DOOR)
						{
							GameObject floorUnderDoor = (GameObject)Instantiate(floorPrefab, 
								new Vector3(i + 0.5f, 0.05f, j + 0.5f), Quaternion.identity);
							floorUnderDoor.renderer.material = tileMaterialMgr.GetTileMaterial(TileType.FLOOR);
							floorUnderDoor.transform.parent = tilesHolder;
						}
					}
					else if(tiles[i,j].type != TileType.GRASS)
					{
						if(tiles[i,j].type == TileType.DOOR)
						{
							// A door needs two RPCs: the door itself and the floor under it.
							networkView.RPC("instantiateDoor", RPCMode.AllBuffered, instantiatePos, instantiateRot);
							networkView.RPC("instantiateTile", RPCMode.AllBuffered, 
								"Floor", 
								new Vector3(i + 0.5f, 0.05f, j + 0.5f), 
								instantiateRot, 
								(int)tileMaterialMgr.GetTileMaterialIndex(TileType.FLOOR));
						}
						else
							networkView.RPC("instantiateTile", RPCMode.AllBuffered, 
								instantiatePrefab.name,
								instantiatePos,
								instantiateRot,
								(int)materialIndex);
					}
				}
			}
		}
		
		//Place entities:
		if(evilRoomCount < evilArtifacts)
			placeEvilArtifacts(evilArtifacts - evilRoomCount);
		
		// Sent after every tile and door RPC. It ends loading on each peer.
		networkView.RPC("WakeGameObjects", RPCMode.AllBuffered);
		
		// Spawn points come from the base map, not from the generated rooms.
		networkInit.setSpawnPositions(mapFileReader.PlayerStartPositions,
									  mapFileReader.MonsterStartPosition);
	}
	
	void placeEvilArtifacts(int count)
	{
		if(count > 0)
		{
			List<Vector2> validLocs = new List<Vector2>();
			for(int i = 0; i < tiles.GetLength(0); i++)
			{
				for(int j = 0; j < tiles.GetLength(1); j++)
				{
					// Only room floor qualifies. isInRoom is set only by addRoomByType.
					if(tiles[i,j].type == TileType.FLOOR && tiles[i,j].isInRoom && 
						!isTileObstructed(i, j))
					{
						validLocs.Add(new Vector2(i, j));
					}
				}
			}
			
			// Each pick is removed, so no tile gets two artifacts. If candidates run out, fewer
			// than count are placed.
			for(int i = 0; i < count; i++)
			{
				if(validLocs.Count > 0)
				{
					int randIndex = Random.Range(0, validLocs.Count);
					Vector2 target = validLocs[randIndex];					
					// Only the server spawns, but every peer removes the pick.
					if(Network.isServer)
					{
						ItemHandler.SpawnEvilArtifact(new Vector3(target.x, 0, target.y), Vector3.zero);
					}
					
					//Remove it from the list of valid locs
					validLocs.RemoveAt(randIndex);
				}
			}
		}
	}
	
	[RPC]
	public void instantiateTile(
		string prefabName,      //Type of prefab to be instantiated
		Vector3 position,       //Tile position in world space
		Quaternion rotation,    //Tile orientation in world space
		int materialId)         //Material ID in material library
	{
		
		GameObject tile = tileInstantiator.InstantiateTile(materialId, position, rotation);
		tile.transform.parent = tilesHolder;
	}
	[RPC]
	public void instantiateBorderColliders(int cols, int rows)
	{
		Vector2 mapSize = new Vector2(cols, rows);
		
		// Four invisible walls sit one half tile outside the grid, 2 high and 1 thick. Example:
		// cols 100 puts the south wall at (50, 0, -0.5), scaled 100×2×1.
		GameObject obj = (GameObject)Instantiate(invisibleWall, new Vector3(mapSize.x/2.0f, 0, -0.5f), Quaternion.identity);
		obj.transform.localScale = new Vector3(mapSize.x, 2, 1);
		obj.transform.parent = levelBase;
		obj = (GameObject)Instantiate(invisibleWall, new Vector3(mapSize.x/2.0f, 0, mapSize.y + 0.5f), Quaternion.identity);
		obj.transform.localScale = new Vector3(mapSize.x, 2, 1);
		obj.transform.parent = levelBase;
		obj = (GameObject)Instantiate(invisibleWall, new Vector3(-.5f, 0, mapSize.y/2.0f), Quaternion.identity);
		obj.transform.localScale = new Vector3(1, 2, mapSize.y);
		obj.transform.parent = levelBase;
		obj = (GameObject)Instantiate(invisibleWall, new Vector3(mapSize.x + 0.5f, 0, mapSize.y/2.0f), Quaternion.identity);
		obj.transform.localScale = new Vector3(1, 2, mapSize.y);
		obj.transform.parent = levelBase;
	}
	
	[RPC]
	public void instantiateDoor(
		Vector3 position,
		Quaternion rotation
		)
	{
		// Needs TilePrefabsDictInit to have run on the receiving peer before this RPC arrives.
        GameObject obj = Instantiate(tilePrefabsDict[doorPrefab.name], position, rotation) as GameObject;
        obj.transform.parent = tilesHolder;
	}
	
	[RPC]
	public void instantiateEntity(
			string entityName,
			Vector3 position, 
			Quaternion rotation,
			Vector3 scaleVector)
	{
		// Loaded by name from Resources/Prefabs/Entities. A prefab with an InteractionObject, even
		// on an inactive child, is spawned only by the server through ItemHandler. Other prefabs
		// are created locally on each peer.
		GameObject prefab = Resources.Load("Prefabs/Entities/" + entityName) as GameObject;
		InteractionObject[] interactObjs =  prefab.GetComponentsInChildren<InteractionObject>(true);
		
		if(interactObjs != null && interactObjs.Length > 0)
		{
			if(Network.isServer)
			{
				if(prefab.name.Contains("EvilArtifact"))
				{
					ItemHandler.SpawnEvilArtifact(position, rotation.eulerAngles);
				}
				else
				{
					// Uses the prefabId of the first InteractionObject found.
					ItemHandler.Spawn(interactObjs[0].prefabId, position, rotation.eulerAngles, scaleVector);
				}
			}
		}
		else
		{
			GameObject tile = Instantiate(prefab, position, rotation) as GameObject;
			Vector3 scaleVec = tile.transform.localScale;
			scaleVec.Scale(scaleVector);
			tile.transform.localScale = scaleVec;
			tile.transform.parent = entitiesHolder;
		}
	}
	
	private void TilePrefabsDictInit()
	{
		tilePrefabsDict = new Dictionary<string, GameObject>();
		// Keyed by prefab name, so two prefabs with the same name overwrite each other.
		tilePrefabsDict[wallPrefab.name] = wallPrefab;
		tilePrefabsDict[nullPrefab.name] = nullPrefab;
		tilePrefabsDict[doorPrefab.name] = doorPrefab;
		tilePrefabsDict[floorPrefab.name] = floorPrefab;
	}

	
	//Generate method sub-functions

	/*
	 * A room seed just places a floor that all the rooms generated by the other functions
	 * are offshoots from.
	 * */
	private void placeRandomSeedRoom()
	{
		// +1 makes maxRoomSize inclusive, giving 3..18 by default.
		int roomWidth = Random.Range(minRoomSize, maxRoomSize + 1);
		int roomHeight = Random.Range(minRoomSize, maxRoomSize + 1);
		
		// The start lies in 1..cols-roomWidth-1, so the room ends by cols-2 and leaves both border
		// columns untouched.
		int roomStartX = Random.Range(1, cols - roomWidth);
		int roomStartY = Random.Range(1, rows - roomHeight);
		
		for(int a = roomStartX; a < roomStartX + roomWidth; a++)
		{
			for(int b = roomStartY; b < roomStartY + roomHeight; b++)
			{
				tiles[a,b].type = TileType.FLOOR;
			}
		}
	}
	
	/*
	 * Removes walls that are useless (those that have eight other walls surrounding them)
	 * Used to cut down on networking overhead. Needed before rooms can be placed around it
	 * AFTER this (only permanent walls remain)
	 * */
	private void removeExtraWalls()
	{
		List<Vector2> removedWalls = new List<Vector2>();
		for(int a = 0; a < cols; a++)
		{
			for(int b = 0; b < rows; b++)
			{
				if(tiles[a,b].type == TileType.WALL)
				{
	                int wallCount = 0;
					// Index errors at the grid edge are swallowed. Out-of-grid neighbours count as
					// non-wall, so border walls are never removed.
					try
					{
						if(tiles[a + 1,b].type == TileType.WALL)
							wallCount++;
					} catch {}
					try
					{
						if(tiles[a - 1,b].type == TileType.WALL)
							wallCount++;
					} catch {}
					try
					{
						if(tiles[a,b + 1].type == TileType.WALL)
							wallCount++;
					} catch {}
					try
					{
						if(tiles[a,b - 1].type == TileType.WALL)
							wallCount++;
					} catch {}
					try
					{
						if(tiles[a + 1,b + 1].type == TileType.WALL)
							wallCount++;
					} catch {}
					try
					{
						if(tiles[a - 1,b - 1].type == TileType.WALL)
							wallCount++;
					} catch {}
					try
					{
						if(tiles[a - 1,b + 1].type == TileType.WALL)
							wallCount++;
					} catch {}
					try
					{
						if(tiles[a + 1,b - 1].type == TileType.WALL)
							wallCount++;
					} catch {}	
	
	                // Only walls with all eight neighbours walled are removed.
	                if(wallCount == 8)
	                {
						removedWalls.Add(new Vector2(a,b));
	                }
				}
			}
		}
		
		//Can't do this inside the loop (wallCount surroundings would be off)
		foreach(Vector2 location in removedWalls)
		{
			// These become nullPrefab tiles with the NONE material in Generate.
			tiles[(int)location.x,(int)location.y].type = TileType.NONE;
			tiles[(int)location.x,(int)location.y].imageId = 0;
		}
	}

	/*
	 * This map will be used for pathfinding
	 * */
	private void addCyclicDoorConnections()
	{
		//Add cyclic connections:
		Debug.Log("CYCLIC DOORS");
        //Loops through tiles and identifies walls that need to make adjacent rooms connected
        for(int j = 1; j < cols-1; j++)
        {
            for(int k = 1; k < rows-1; k++)
            {
                // Only walls added outside templates, with exactly two floor neighbours on
                // opposite sides, are candidates.
                if(!tiles[j,k].isPermanent && tiles[j,k].type == TileType.WALL 
                    && getCardinalTilesByType(j,k,TileType.FLOOR) == 2
                    && (tiles[j-1,k].type == TileType.FLOOR) == (tiles[j+1,k].type == TileType.FLOOR))
                {
                    int firstRoomId, secondRoomId;
                    // A floor on the left pairs the tiles along x. Otherwise the tiles above and
                    // below are paired.
                    if(tiles[j-1,k].type == TileType.FLOOR)
                    {
                        firstRoomId = tiles[j-1,k].roomId;
                        secondRoomId = tiles[j+1,k].roomId;
                    }
                    else
                    {
                        firstRoomId = tiles[j,k-1].roomId;
                        secondRoomId = tiles[j,k+1].roomId;
                    }

                    if(!roomAdjacencyMap.ContainsKey(firstRoomId))
                    {
                        roomAdjacencyMap.Add(firstRoomId, new List<int>());
                    }
                    if(!roomAdjacencyMap.ContainsKey(secondRoomId))
                    {
                        roomAdjacencyMap.Add(secondRoomId, new List<int>());
                    }

                    // At most one door is added per room pair, and pairs already linked by doors
                    // from generateRoomMap get none. A wall between two parts of one room also
                    // opens once, since a room is not in its own list until then.
                    if(!roomAdjacencyMap[firstRoomId].Contains(secondRoomId))
                    {
                        tiles[j,k].type = TileType.DOOR;
						// imageId 1 is the door image, as in addRoomByType.
						tiles[j,k].imageId = 1;

                        if(!roomAdjacencyMap[firstRoomId].Contains(secondRoomId))
                            roomAdjacencyMap[firstRoomId].Add(secondRoomId);
                        if(!roomAdjacencyMap[secondRoomId].Contains(firstRoomId))
                            roomAdjacencyMap[secondRoomId].Add(firstRoomId);
                    }
                }
            }
        }
		
	}

	/*
	 * Iteratively searches akin to a recursive flood fill that disables dead-end hallways
	 * */
	public void removeDeadEnd(int col, int row)
	{
		// Follows the first floor neighbour in the order E, W, S, N. A tile with three wall
		// neighbours is filled and the walk continues. Filled tiles are not marked permanent.
		Direction dir = Direction.N;
		bool newCell = false;

		if(col+1 < cols && tiles[col+1,row].type == TileType.FLOOR)
		{
			dir = Direction.E;
			newCell = true;
		}
		else if(col-1 >= 0 && tiles[col-1,row].type == TileType.FLOOR)
		{
			dir = Direction.W;
			newCell = true;
		}
		else if(row+1 < rows && tiles[col,row+1].type == TileType.FLOOR)
		{
			dir = Direction.S;
			newCell = true;
		}
		else if(row-1 >= 0 && tiles[col,row-1].type == TileType.FLOOR)
		{
			dir = Direction.N;
			newCell = true;
		}
		if(getCardinalTilesByType(col,row,TileType.WALL) == 3)
		{
			tiles[col,row].type = TileType.WALL;

            if(newCell)
            {
				if(dir == Direction.E)
					removeDeadEnd(col+1, row);
				if(dir == Direction.W)
					removeDeadEnd(col-1, row);
				if(dir == Direction.S)
					removeDeadEnd(col, row+1);
				if(dir == Direction.N)
					removeDeadEnd(col, row-1);
			
			}
		}
	}

    /*
    * This function is for generating horizontal or vertical hallways.  
    * If a hallway cannot be made, it returns the level without changing it.  
    * The first tile to be changed into a corridor is always a wall tile.  
    * 
    * Note: If the selected build location is on the right border of the level the hallway 
    * will be vertical meaning it won't build anything.  
    * If on the top of the level will be horizontal meaning nothing will be build.
    * 
    * IT WILL BUILD THIS HALLWAY, BUT IT MIGHT NOT BUILD THE CORRECT FLOOD CONNECTIONS WHEN PATHING
    * */
    private bool addHallway()
    {
        //Just use this, less math to deal with and uses same tile lists
        generateRoomMap();
        SparseGraph hallNavGraph = generateHallwayNavGraph();

        Vector2 start = getRoomBuildLocation();
        Vector2 end = getRoomBuildLocation();

        int startId = -1;
        int endId = -1;

        //Need to find a "hallBuildNode" (i.e wall in between 2 walls) that is traversable to both buildlocs
        //from the x-y node pos, we need to be able to get to the x +- 1 or the y +- 1 hallBuildNode
        //do a test node graph to satisfy these two walls and then tryp path from one to the other?
        if(start.x - 1 > 0 && hallBuildNodes[(int)start.x - 1, (int)start.y] != -1)
        {
            startId = hallBuildNodes[(int)start.x - 1, (int)start.y];
        }
        if(start.x + 1 <= cols && hallBuildNodes[(int)start.x + 1, (int)start.y] != -1)
        {
            startId = hallBuildNodes[(int)start.x + 1, (int)start.y];
        }
        if(start.y - 1 >= 0 && hallBuildNodes[(int)start.x, (int)start.y - 1] != -1)
        {
            startId = hallBuildNodes[(int)start.x, (int)start.y - 1];
        }
        if(start.y + 1 <= rows - 1 && hallBuildNodes[(int)start.x, (int)start.y + 1] != -1)
        {
            startId = hallBuildNodes[(int)start.x, (int)start.y + 1];
        }

        if(end.x - 1 > 0 && hallBuildNodes[(int)end.x - 1, (int)end.y] != -1)
        {
            endId = hallBuildNodes[(int)end.x - 1, (int)end.y];
        }
        if(end.x + 1 <= cols && hallBuildNodes[(int)end.x + 1, (int)end.y] != -1)
        {
            endId = hallBuildNodes[(int)end.x + 1, (int)end.y];
        }
        if(end.y - 1 >= 0 && hallBuildNodes[(int)end.x, (int)end.y - 1] != -1)
        {
            endId = hallBuildNodes[(int)end.x, (int)end.y - 1];
        }
        if(end.y + 1 <= rows - 1 && hallBuildNodes[(int)end.x, (int)end.y + 1] != -1)
        {
            endId = hallBuildNodes[(int)end.x, (int)end.y + 1];
        }

        if(startId != -1 && endId != -1)
        {
            AStarPlanner aStar = new AStarPlanner(hallNavGraph);

            List<GraphNode> path = aStar.FindPath(startId, endId);

            if(path != null)
            {
                tiles[(int)start.x, (int)start.y].type = TileType.DOOR;
                tiles[(int)end.x, (int)end.y].type = TileType.DOOR;
                foreach(GraphNode node in path)
                {
                    // Node positions are (i, 1, j), so z holds the row.
                    tiles[(int)node.Position.x, (int)node.Position.z].type = TileType.FLOOR;
                }
                return true;
            }
        }
        return false;
    }

    /*
    * Main generation function for iterative tile building
    * */
	private bool addRectRoom()
    {
        Vector2 start = getRoomBuildLocation();
        int startX = (int)start.x;
        int startY = (int)start.y;

        Direction port = Direction.N;

        // Later checks override earlier ones. port names the side the new room grows toward.
        if(tiles[startX+1,startY].type == TileType.FLOOR)
            port = Direction.W;
        if(tiles[startX-1,startY].type == TileType.FLOOR)
            port = Direction.E;
        if(tiles[startX,startY+1].type == TileType.FLOOR)
            port = Direction.N;
        if(tiles[startX,startY-1].type == TileType.FLOOR)
            port = Direction.S;

        int width = Random.Range(minRoomSize, maxRoomSize + 1);
        int height = Random.Range(minRoomSize, maxRoomSize + 1);

        int roomStartX = 0, roomStartY = 0;

        if(port == Direction.N)
        {
            // The range keeps startX inside the room's width.
            roomStartX = Random.Range(startX - width + 1, startX + 1);
            roomStartY = startY - height;
        }
        else if(port == Direction.S)
        {
            roomStartX = Random.Range(startX - width + 1, startX + 1);
            roomStartY = startY + 1;
        }
        else if(port == Direction.E)
        {
            roomStartX = startX + 1;
            roomStartY = Random.Range(startY - height + 1, startY + 1);
        }
        else if(port == Direction.W)
        {
            roomStartX = startX - width;
            roomStartY = Random.Range(startY - height + 1, startY + 1);
        }

        //Test bounding box:
        if(roomStartX < 1 || roomStartX + width > cols-1)
            return false;
        if(roomStartY < 1 || roomStartY + height > rows-1)
            return false;

        // A one-tile wall margin all round must be free, so rectangular rooms never touch existing
        // open space.
        for(int a = roomStartX - 1; a < roomStartX + width + 1; a++)
        {
            for(int b = roomStartY - 1; b < roomStartY + height + 1; b++)
            {
                if(tiles[a,b].type != TileType.WALL)
                    return false;
            }
        }

        tiles[startX,startY].type = TileType.DOOR;
        for(int a = roomStartX; a < roomStartX + width; a++)
        {
            for(int b = roomStartY; b < roomStartY + height; b++)
            {
                tiles[a,b].type = TileType.FLOOR;
            }
        }

        return true;
    }

    /*
    * Generates roomId of each tile and roomAdjMap used for pathfinding.  
    * 
    * Flood fills each tile starting from top left and keeps track of all visited nodes until it runs out.
    * Then it increments to the next node that wasn't visited and starts again
    * 
    * This means a room is counted even if it floods into another space and is, in that
    * re-flooded area, cut off from the main portion of the room
    * That SHOULD be checked for when building doors
    * */
    private void generateRoomMap()
    {
        Debug.Log("GENERATE ROOM MAP");
		short roomIndex = 0;
		for(int a = 0; a < cols; a++)
		{
			for(int b = 0; b < rows; b++)
			{
				// roomId -1 marks an unassigned tile. Nothing here resets ids, so ids from an
				// earlier call are kept.
				if(tiles[a,b].type == TileType.FLOOR && tiles[a,b].roomId == -1)
				{
					// True only when the seed tile itself was claimed, so roomIndex counts
					// regions.
					bool flood = roomFloodFill(roomIndex, a, b);
                    if(flood)
                    {
                        roomIndex++;
                    }
				}
			}
		}

        Debug.Log("TOTAL ROOMS COUNT: " + roomIndex);

        //Loops through tiles and identifies doors (i.e inter-room connections) that each room
        //Is adjacent to using the already obtained numeric room index
        for(int j = 1; j < cols-1; j++)
        {
            for(int k = 1; k < rows-1; k++)
            {
                if(tiles[j,k].type == TileType.DOOR)
                {
                    // Floor on both x sides links those two rooms. Otherwise the tiles above and
                    // below are linked. Both directions are always added.
                    if(tiles[j-1,k].type == TileType.FLOOR && tiles[j+1,k].type == TileType.FLOOR)
                    {
                        if(roomAdjacencyMap.ContainsKey(tiles[j-1,k].roomId))
                        {
                            if(!roomAdjacencyMap[tiles[j-1,k].roomId].Contains(tiles[j+1,k].roomId))
                                roomAdjacencyMap[tiles[j-1,k].roomId].Add(tiles[j+1,k].roomId);
                        }
                        else
                        {
                            roomAdjacencyMap.Add(tiles[j-1,k].roomId, new List<int>());
                            roomAdjacencyMap[tiles[j-1,k].roomId].Add(tiles[j+1,k].roomId);
                        }

                        if(roomAdjacencyMap.ContainsKey(tiles[j+1,k].roomId))
                        {
                            if(!roomAdjacencyMap[tiles[j+1,k].roomId].Contains(tiles[j-1,k].roomId))
                                roomAdjacencyMap[tiles[j+1,k].roomId].Add(tiles[j-1,k].roomId);
                        }
                        else
                        {
                            roomAdjacencyMap.Add(tiles[j+1,k].roomId, new List<int>());
                            roomAdjacencyMap[tiles[j+1,k].roomId].Add(tiles[j-1,k].roomId);
                        }
                    }
                    else
                    {
                        if(roomAdjacencyMap.ContainsKey(tiles[j,k-1].roomId))
                        {
                            if(!roomAdjacencyMap[tiles[j,k-1].roomId].Contains(tiles[j,k+1].roomId))
                                roomAdjacencyMap[tiles[j,k-1].roomId].Add(tiles[j,k+1].roomId);
                        }
                        else
                        {
                            roomAdjacencyMap.Add(tiles[j,k-1].roomId, new List<int>());
                            roomAdjacencyMap[tiles[j,k-1].roomId].Add(tiles[j,k+1].roomId);
                        }

                        if(roomAdjacencyMap.ContainsKey(tiles[j,k+1].roomId))
                        {
                            if(!roomAdjacencyMap[tiles[j,k+1].roomId].Contains(tiles[j,k-1].roomId))
                                roomAdjacencyMap[tiles[j,k+1].roomId].Add(tiles[j,k-1].roomId);
                        }
                        else
                        {
                            roomAdjacencyMap.Add(tiles[j,k+1].roomId, new List<int>());
                            roomAdjacencyMap[tiles[j,k+1].roomId].Add(tiles[j,k-1].roomId);
                        }
                    }
                }
            }
        }
    }

    /*
     * Iterates recursively through all floors from the top right tile going
     * Horizontally first then vertically.  
     * 
     * Originally this checked for adjacent (room-potential) tiles,
     * one tile at a time (recursively), but this caused a lot of overhead at 
     * on board networking, and couldn't be done if the level array was not a complete
     * map of the level. 
     * */
    private bool roomFloodFill(short roomIndex, int tileX, int tileY)
    {
        // Recursion depth grows with the size of the region being filled.
        if(tiles[tileX,tileY].roomId == -1 && tiles[tileX,tileY].type == TileType.FLOOR)
        {
            tiles[tileX,tileY].roomId = roomIndex;

            if(tileX-1 >= 0)
                roomFloodFill(roomIndex, tileX-1, tileY);
            if(tileX+1 < cols)
                roomFloodFill(roomIndex, tileX+1, tileY);
            if(tileY-1 >= 0)
                roomFloodFill(roomIndex, tileX, tileY-1);
            if(tileY+1 < rows)
                roomFloodFill(roomIndex, tileX, tileY+1);

            return true;
        }
        return false;
    }
    
    /*
    * Selects a random level location out of all FLOOR tiles (that are also not obstructed already).
    * 
    * Ranges are inclusive on min and exclusive on max.  
    * 
    * If it generates a tile location that is invalid, it searches through all 
    * locations until it finds one that is valid.  
    * 
    * If cannot find one, returning {-1, -1}.  
    * */
	public Vector2 selectRandomUnobstructedFloor(int minCol, int minRow, int maxCol, int maxRow)
    {
		// +1 makes maxCol and maxRow inclusive.
		int col = Random.Range(minCol, maxCol + 1);
		int row = Random.Range(minRow, maxRow + 1);
		
		while(tiles[col, row].type == TileType.GRASS)
		{
			col = Random.Range(minCol, maxCol + 1);
			row = Random.Range(minRow, maxRow + 1);
		}
		
        int numberOfTiles = (maxCol - minCol)*(maxRow - minRow);
        for(int i = 0; i < numberOfTiles; i++)
        {
            // The scan runs by column, then row, and wraps to minRow. It returns (-1, -1) if
            // nothing matches.
            if(tiles[col, row].type == TileType.FLOOR && !isTileObstructed(col, row))
            {
                return new Vector2(col, row);
            }

            col++;
            if(col > maxCol)
            {
                col = minCol;
                row++;
            }
            if(row > maxRow)
            {
                row = minRow;
            }
        }

        Debug.Log("Failed to locate unobstructed floor tile in range.");
        return new Vector2(-1, -1);
    }
    
    /*
     * Simple raycast from top to bottom of a given tile location, with the
     * specific layer mask for the pit layer (15).  
     * 
     * Used mainly for tile centers. Returns TRUE if there is an obstacle.  
     * */
    public bool isTileObstructed(int col, int row)
    {
		// Only colliders on layer 15 count. The centre ray runs from y 5 down to y -1, and the
		// four corner rays run 20 units.
		int pitLayer = 1 << 15;
        Vector3 raycastOrigin = new Vector3(col + 0.5f, 5, row + 0.5f);
        //If the raycast doesn't hit the layer mask, we return the tile as unobstructed
        if(Physics.Raycast(raycastOrigin, -Vector3.up, 6, pitLayer)
            || Physics.Raycast(raycastOrigin + new Vector3(-0.5f, 0, -0.5f), -Vector3.up, 20, pitLayer)
            || Physics.Raycast(raycastOrigin + new Vector3(0.5f, 0, -0.5f), -Vector3.up, 20, pitLayer)
            || Physics.Raycast(raycastOrigin + new Vector3(-0.5f, 0, 0.5f), -Vector3.up, 20, pitLayer)
            || Physics.Raycast(raycastOrigin + new Vector3(0.5f, 0, 0.5f), -Vector3.up, 20, pitLayer))
        {
            return true;
        }
        return false;
    }
    
    /*
     * Cleans up all tiles without a roomIndex (unconnected open spaces).  
     * Floods in the same fasion as above except excludes any tile who was flooded
     * in a previous flood
     * */
    private void floodCulling()
    {
        // All ids are reset first, so every FLOOR tile is renumbered from 0.
        short roomIndex = 0;
        
        for(int a = 0; a < cols; a++)
        {
            for(int b = 0; b < rows; b++)
            {
                tiles[a,b].roomId = -1;
            }
        }
        
        for(int a = 0; a < cols; a++)
        {
            for(int b = 0; b < rows; b++)
            {
                if(tiles[a,b].roomId == -1)
                {
                    bool flood = roomFloodFill(roomIndex, a, b);
                    if(flood)
                    {
                        roomIndex++;
                    }
                }
            }
        }
    }

    /*
    * This function is for locating a tile to build a hallway from.  
    */
    private Vector2 getHallBuildLocation()
    {
        List<Vector2> wallTiles = getTileLocsByType(TileType.WALL);
        // Only out-of-interior candidates are dropped. The result is an interior wall with exactly
        // one floor neighbour.
        while(wallTiles.Count > 0)
        {
            int randIndex = Random.Range(0, wallTiles.Count);
            Vector2 loc = wallTiles[randIndex];
            
            if(loc.x > 0 && loc.x < cols - 1 && loc.y > 0 && loc.y < rows -1)
            {
                int tileX = (int)loc.x;
                int tileY = (int)loc.y;
                
                if(tiles[tileX,tileY].type == TileType.WALL &&
                    getCardinalTilesByType(tileX,tileY,TileType.FLOOR) == 1)
                {
                    return new Vector2(tileX, tileY);
                }
            }
            else
            {
                wallTiles.RemoveAt(randIndex);
            }
        }
        Debug.LogError("No valid wall build location found. Returning invalid location {-1,-1}.");
        return new Vector2(-1, -1);
    }
    
    /*
     * This function is for locating a tile to build a room from.  
     * returns a Vector2 of the structure {-1, -1} if it fails at creating a valid room.  
     * */
    private Vector2 getRoomBuildLocation()
    {
        // The start and the wrap both stay in 2..cols-3 and 2..rows-3, so a result is at least two
        // tiles from the border. Example: 100×100 gives 2..97 on both axes.
        int col = Random.Range(2, cols - 2);
        int row = Random.Range(2, rows - 2);

        // For 100×100 this allows 9801 steps, more than the 96 × 96 = 9216 cells in the window, so
        // every window cell is tried once.
        int biggestIndex = (rows-1)*(cols-1);
        
        for(int i = 0; i < biggestIndex; i++)
        {
            // A non-permanent wall with exactly one floor neighbour lies on the outside of open
            // space, where a room can attach.
            if(col >= 1 && col <= cols-2 && row >= 1 && row <= rows-2 && 
                tiles[col,row].type == TileType.WALL &&
                !tiles[col,row].isPermanent &&
                getCardinalTilesByType(col,row,TileType.FLOOR) == 1)
            {
                return new Vector2(col, row);
            }

            ++col;
            if(col > cols-3)
            {
                col = 2;
                ++row;
                if(row > rows-3)
                {
                    row = 2;
                }
            }
        }

        Debug.Log("Failed to select a room build location.");
        return new Vector2(-1, -1);
    }
    private List<Vector2> getTileLocsByType(TileType t)
    {
        List<Vector2> typeTiles = new List<Vector2>();
        for(int a = 0; a < cols; a++)
        {
            for(int b = 0; b < rows; b++)
            {
                if(tiles[a,b].type == t)
                {
                    typeTiles.Add(new Vector2(a, b));
                }
            }
        }
        return typeTiles;
    }

    /* 
    * Utility functions for getting adjacent tiles of given types in both diagonal
    * and cardinal directions
    * */
    private int getCardinalTilesByType(int tileX, int tileY, TileType type)
    {
        int surroundingType = 0;
        if(tileX-1 >= 0 && tiles[tileX-1,tileY].type == type)
        {
            surroundingType++;
        }
        if(tileX+1 <= cols-1 && tiles[tileX+1,tileY].type == type)
        {
            surroundingType++;
        }
        if(tileY-1 >= 0 && tiles[tileX,tileY-1].type == type)
        {
            surroundingType++;
        }
        if(tileY+1 <= rows-1 && tiles[tileX,tileY+1].type == type)
        {
            surroundingType++;
        }
        return surroundingType;
    }
    private int getAdjacentTilesByType(int tileX, int tileY, TileType type)
    {
        int surroundingType = 0;
        if(tileX-1 >= 0)
        {
            if(tiles[tileX-1,tileY].type == type)
            {
                surroundingType++;
            }
            if(tileY-1 >= 0 && tiles[tileX-1,tileY-1].type == type)
            {
                surroundingType++;
            }
            if(tileY+1 <= rows-1 && tiles[tileX-1,tileY+1].type == type)
            {
                surroundingType++;
            }
        }
        if(tileX+1 <= cols-1)
        {
            if(tiles[tileX+1,tileY].type == type)
            {
                surroundingType++;
            }
            if(tileY-1 >= 0 && tiles[tileX+1,tileY-1].type == type)
            {
                surroundingType++;
            }
            if(tileY+1 <= rows-1 && tiles[tileX+1,tileY+1].type == type)
            {
                surroundingType++;
            }
        }
        if(tileY-1 >= 0 && tiles[tileX,tileY-1].type == type)
        {
            surroundingType++;
        }
        if(tileY+1 <= rows-1 && tiles[tileX,tileY+1].type == type)
        {
            surroundingType++;
        }
        return surroundingType;
    }
    
    /*
    * Generates a NavGraph to look at using FloodFill algorithm
    * Skips a -1 check AStar path planner for exploring from navigableTypes
    * that we can specify to do so (ex, we can explore through open portals)
    * */
    private SparseGraph generateNavGraph(TileType[] navigableTypes)
    {
        // Each tile holds its node id, or -1 if it is not navigable. Each node adds its own edges,
        // so every link ends up in both directions.
        int[,] nodeIds = new int[cols, rows];

        SparseGraph graph = new SparseGraph();

        //Keeps track of nodes we need to take into account for edges
        bool nodeValidated = false;
        for(int i = 0; i < cols; i++)
        {
            for(int j = 0; j < rows; j++)
            {
                //Check for all acceptable node types, and break from entire check
                foreach(TileType t in navigableTypes)
                {
                    if(tiles[i,j].type == t)
                    {
                        nodeValidated = true;
                        break;
                    }
                }

                if(nodeValidated)
                    nodeIds[i,j] = graph.AddNode(new Vector3(i, 1, j)); //Returns nodeIndex for the list of nodes of the graph
                else
                    nodeIds[i,j] = -1;

                nodeValidated = false;
            }
        }

        //go through the tiles and get the adjacent tiles. Add node edges
        for(int i = 0; i < cols; i++)
        {
            for(int j = 0; j < rows; j++)
            {
                //Check if tile is valid to be a node in the graph 
                //(the same tiles that are acceptable for flood fill exploration)
                if(nodeIds[i,j] != -1)
                {
                    //Node to the left:
                    if(i-1 > 0 && nodeIds[i-1,j] != -1)
                    {
                        graph.AddEdge(nodeIds[i,j], nodeIds[i-1,j], 1.0);
                    }
                        
                    //Node to the right:
                    if(i+1 < cols && nodeIds[i+1,j] != -1)
                    {
                        graph.AddEdge(nodeIds[i,j], nodeIds[i+1,j], 1.0);
                    }
                        
                    //Node down:
                    if(j-1 > 0 && nodeIds[i,j-1] != -1)
                    {
                        graph.AddEdge(nodeIds[i,j], nodeIds[i,j-1], 1.0);
                    }
                        
                    //node up:
                    if(j+1 < rows && nodeIds[i,j+1] != -1)
                    {
                        graph.AddEdge(nodeIds[i,j], nodeIds[i,j+1], 1.0);
                    }
                }
            }
        }

        return graph;
    }
	
    /*
     * Generates rooms from the prefab library by:
     * 1. Getting a build location
     * 2. Getting a random room of the given type, rotating it, and trying to place it over the
     * 		build location (which is where the door will go) in a random rotation too
     * 3. If we're still overlapping, we try having the door in a different spot around the same 
     * 		build location
     * */
   	public bool addRoomByType(Room.RoomType type)
	{
		//Choose the build location, ensuring that we're building a room from a wall
		Vector2 start = getRoomBuildLocation();
        int startX = (int)start.x;
        int startY = (int)start.y;
		
		//Pick a room type, then a room
		List<Room> rooms = mapFileReader.GetAllRoomsByType(type);
		if(rooms.Count == 0)
		{
			Debug.Log("Failed to choose a room of the designated type: " +
				"No rooms of that type exist.");
			return false;
		}
		
		//bounding box
      	if(startX+1 > cols-1 || startX < 1 || startY+1 > rows-1 || rows < 1)
      	    return false;

      	//Figures out the direction from the build location, does not necessarily 
		//correspond to a room port
      	Direction dir = Direction.N;
		// Later checks override earlier ones, so when several neighbours are floor, the y-1
		// neighbour decides. dir names where the room grows and may not match any port in the
		// template.
		if(tiles[startX+1,startY].type == TileType.FLOOR)
		    dir = Direction.W;
		if(tiles[startX-1,startY].type == TileType.FLOOR)
		    dir = Direction.E;
		if(tiles[startX,startY+1].type == TileType.FLOOR)
		    dir = Direction.N;
		if(tiles[startX,startY-1].type == TileType.FLOOR)
		    dir = Direction.S;
		
		Room room = rooms[Random.Range(0, rooms.Count)];
		
		//Get the rotation we're going to use on the unrotated room
		int rot = Random.Range(0, 4);
		
		Direction orientation = Direction.N;
		switch(rot)
		{
			case 0: orientation = Direction.E; break;
			case 1: orientation = Direction.W; break;
			case 2: orientation = Direction.S; break;
			default: orientation = Direction.N; break;
		}
		
		int roomWidth;
		int roomHeight;
		
		// East and west turn the template a quarter turn, so its rows and columns swap.
		if(orientation == Direction.N || orientation == Direction.S)
		{
			roomWidth = room.Cols;
			roomHeight = room.Rows;
		}
		else
		{
			roomWidth = room.Rows;
			roomHeight = room.Cols;
		}
		
		// Tiles load only on first use. GenerateTileMap must run before TileMaps[orientation] is
		// read below.
		if(!room.HasTilesLoaded)
			mapFileReader.LoadRoomTiles(room);
		
		room.GenerateTileMap(orientation);

		int roomStartX = 0;
		int roomStartY = 0;
		int maxChances = 0;
		
      	//Validate the build:
      	//Each orientation places the door diametrically opposite of the direction we came from
		//
      	//ROOM GENERATION
		if(dir == Direction.N)
		{
            // The start column is in [startX - roomWidth + 2, startX - 1], so the door falls on
            // local column 1..roomWidth-2 and never on a corner. Example: width 6 and startX 20
            // give roomStartX 16..19, which is local column 1..4.
            roomStartX = Random.Range(startX - roomWidth + 2, startX);
            // The build location becomes the room's last row (roomHeight - 1). For S it is row 0,
            // for E column 0, and for W the last column, so the wall tile is always inside the
            // footprint.
            roomStartY = startY - roomHeight + 1;
			
            // Slides the room along the wall until the template cell under the build location is a
            // door slot (2). It wraps within the same range and gives up after roomWidth - 2
            // shifts.
            while(room.TileMaps[orientation][startX - roomStartX,startY - roomStartY] != 2)
            {
                if(maxChances < roomWidth - 2)
                {
                    roomStartX++;
                    if(roomStartX > startX-1)
                        roomStartX = startX - roomWidth + 2;
                    maxChances++;
                }
                else
                {
                    return false;
                }
            }
		}
		else if(dir == Direction.S)
		{
            roomStartX = Random.Range(startX - roomWidth + 2, startX);
            roomStartY = startY;
			
            while(room.TileMaps[orientation][startX - roomStartX,startY - roomStartY] != 2)
            {
                if(maxChances < roomWidth - 2)
                {
                    roomStartX++;
                    if(roomStartX > startX-1)
                        roomStartX = startX - roomWidth + 2;
                    maxChances++;
                }
                else
                {
                    return false;
                }
            }
		}
		else if(dir == Direction.E)
		{
            roomStartX = startX;
            roomStartY = Random.Range(startY - roomHeight + 2, startY);
			
            while(room.TileMaps[orientation][startX - roomStartX,startY - roomStartY] != 2)
            {
                if(maxChances < roomHeight - 2)
                {
                    roomStartY++;
                    if(roomStartY > startY-1)
                        roomStartY = startY - roomHeight + 2;
                    maxChances++;
                }
                else
                {
                    return false;
                }
            }
		}
		else if(dir == Direction.W)
		{
            roomStartX = startX - roomWidth + 1;
            roomStartY = Random.Range(startY - roomHeight + 2, startY);
			
            while(room.TileMaps[orientation][startX - roomStartX,startY - roomStartY] != 2)
            {
                if(maxChances < roomHeight - 2)
                {
                    roomStartY++;
                    if(roomStartY > startY-1)
                        roomStartY = startY - roomHeight + 2;
                    maxChances++;
                }
                else
                {
                    return false;
                }
            }
		}
		
        if(roomStartX < 1 || roomStartX + roomWidth > cols-1)
            return false;
        if(roomStartY < 1 || roomStartY + roomHeight > rows-1)
            return false;
		
        // The whole footprint must still be wall, including the build location. No extra margin is
        // checked here, unlike addRectRoom.
        for(int a = roomStartX; a < roomStartX + roomWidth; a++)
        {
            for(int b = roomStartY; b < roomStartY + roomHeight; b++)
            {
                if(tiles[a,b].type != TileType.WALL)
                    return false;
            }
        }
		
		// Template value 2 marks door slots. Each slot becomes imageId 11, which
		// GetTileTypeByTileIndex maps to WALL, so unused slots are sealed. They are not marked
		// permanent, so getRoomBuildLocation and addCyclicDoorConnections can still open them
		// later.
		for(int i = 0; i < roomWidth; i++)
		{
			for(int j = 0; j < roomHeight; j++)
			{
				//we want to draw a wall to block of where the door starts
				if(room.TileMaps[orientation][i, j] != 2)
				{
					tiles[roomStartX+i, roomStartY+j].imageId = 
						room.TileMaps[orientation][i, j];

					tiles[roomStartX+i, roomStartY+j].type = 
						GetTileTypeByTileIndex(room.TileMaps[orientation][i,j]);
						
					tiles[roomStartX+i, roomStartY+j].orientation =
						orientation;
					
					if(tiles[roomStartX+i, roomStartY+j].type == TileType.WALL)
					{
						// Template walls are permanent. This keeps them out of
						// getRoomBuildLocation and addCyclicDoorConnections.
						tiles[roomStartX+i, roomStartY+j].isPermanent = true;
					}
				}
				else
				{
					tiles[roomStartX+i, roomStartY+j].imageId = 11;
					tiles[roomStartX+i, roomStartY+j].type = 
						GetTileTypeByTileIndex(11);
					
					tiles[roomStartX+i, roomStartY+j].orientation =
						orientation;
				}
				
				// Every footprint tile is flagged, walls included. placeEvilArtifacts reads this
				// flag to keep artifacts inside rooms.
				tiles[roomStartX+i, roomStartY+j].isInRoom = true;
			}
		}
		
		// The one slot under the build location is reopened as the door linking this room to the
		// tile it grew from.
		tiles[startX, startY].type = TileType.DOOR;
		tiles[startX, startY].imageId = 1; //As of right now, door = 1, regardless of position
		
		// Entity positions come from the room origin and orientation. In networked mode they go
		// out as buffered RPCs, so late joiners get them too.
		List<Entity> entities = mapFileReader.LoadRoomEntities(room, orientation, roomStartX, roomStartY);
		foreach(Entity entity in entities)
		{
			if(networking)
				networkView.RPC("instantiateEntity", RPCMode.AllBuffered,
				                entity.Name, entity.Position, entity.Rotation, entity.ScaleVector);
			else
			{
			    // Scale is multiplied component-wise with the prefab's own scale, matching
			    // instantiateEntity.
			    GameObject entityObject = (GameObject)Instantiate(Resources.Load("Prefabs/Entities/" + entity.Name), 
					         entity.Position, entity.Rotation);
				Vector3 scaleVec = entityObject.transform.localScale;
				scaleVec.x *= entity.ScaleVector.x;
				scaleVec.y *= entity.ScaleVector.y;
				scaleVec.z *= entity.ScaleVector.z;
				entityObject.transform.localScale = scaleVec;
			}
		}
		
		return true;
	}
	
	/// <summary>
	/// Ranges: ≤10 DOOR (including 0), 11–20 WALL, 21–30 GRASS, 31–100 FLOOR, above 100 NONE.
	/// Example: 11 gives WALL.
	/// </summary>
	public TileType GetTileTypeByTileIndex(short index)
	{
		//Doors are first on the list of possible tiles
		if(index <= 10)
		{
			return TileType.DOOR;
		}
		//Walls are second on the list of possible tiles
		if(index <= 20)
		{
			return TileType.WALL;
		}
		//Grass walls are third on the list of possible tiles
		if(index <= 30)
		{
			return TileType.GRASS;
		}
		//Floors are last in the list of possible tiles (can't be more than 100
		// values, cause then they'd start being mistaken for wall tile types)
		if(index <= 100)
		{
			return TileType.FLOOR;
		}
		//If we aren't in any of these ranges, we can't find the correct tile type
		return TileType.NONE;
	}
	
	/*
	 * Makes a graph based on the positions of hallBuildNodes
	 * THis "Hallway Nav Graph" needs to be cross-valid with the adjacent tile positions
	 * around two tile locations that are possible to build a hallway from
	 * */
	private SparseGraph generateHallwayNavGraph()
	{
		hallBuildNodes = new int[cols, rows];
		
        SparseGraph graph = new SparseGraph();
		
		bool nodeValidated = false;
        for(int i = 0; i < cols; i++)
        {
            for(int j = 0; j < rows; j++)
            {
				// Nodes are walls enclosed on all eight sides, the same ones removeExtraWalls
				// turns to NONE. Built after that step with no walls added since, the graph has no
				// nodes.
				if(tiles[i,j].type == TileType.WALL && 
					getAdjacentTilesByType(i,j,TileType.WALL) == 8)
				{
					nodeValidated = true;
				}
				
				if(nodeValidated)
				    hallBuildNodes[i,j] = graph.AddNode(new Vector3(i, 1, j));
				else
					hallBuildNodes[i,j] = -1;
				
				nodeValidated = false;
            }
        }

        //Go through the tiles and get the adjacent tiles. Add node edges
        for(int i = 0; i < cols; i++)
        {
            for(int j = 0; j < rows; j++)
            {
                //Check if tile is valid to be a node in the graph 
                //(the same tiles that are acceptable for flood fill exploration)
                if(hallBuildNodes[i,j] != -1)
                {
                    if(i-1 > 0 && hallBuildNodes[i-1,j] != -1)
                    {
                        graph.AddEdge(hallBuildNodes[i,j], hallBuildNodes[i-1,j], 1.0);
                    }
                        
                    if(i+1 < cols && hallBuildNodes[i+1,j] != -1)
                    {
                        graph.AddEdge(hallBuildNodes[i,j], hallBuildNodes[i+1,j], 1.0);
                    }
                        
                    if(j-1 > 0 && hallBuildNodes[i,j-1] != -1)
                    {
                        graph.AddEdge(hallBuildNodes[i,j], hallBuildNodes[i,j-1], 1.0);
                    }
                        
                    if(j+1 < rows && hallBuildNodes[i,j+1] != -1)
                    {
                        graph.AddEdge(hallBuildNodes[i,j], hallBuildNodes[i,j+1], 1.0);
                    }
                }
            }
        }

        return graph;
	}

    /*
     * Gets the location of a random tile of a certain tile type
     * */
    public Vector2 GetRandomTileOfType(TileType type)
    {
        List<Vector2> typeTiles = getTileLocsByType(type);

        // An empty list leaves index 0, and the indexer then throws ArgumentOutOfRangeException.
        return typeTiles[Random.Range(0,typeTiles.Count)];
    }

	/// <summary>
	/// Runs on every peer through the buffered RPC.
	/// </summary>
	[RPC]
	void WakeGameObjects()
	{
		Debug.Log("Generator Coroutine complete, waking objects");
		dataPackage.GetComponent<DataPackageForGame>().EndLoading();
	}

    public Tile[,] GetTiles()
    {
        // Returns the live array, so changes made by callers show up here.
        return tiles;
    }
}
