/*
 * Reads level data from XML text assets under Resources. Init loads a config document, loads each
 * file it lists, and indexes every map whose name starts with "room" into Room objects grouped by
 * type. LoadBaseMap picks a random map whose name starts with "ML", builds a Tile grid from its
 * background layer, and reads player and monster start points. LoadRoomTiles fills a room's
 * north-facing tile grid on demand. LoadRoomEntities places a room's entities for a given facing
 * and grid offset. Init must run first, because every other method reads inputDocList or roomDict.
 */
using UnityEngine;
using System;
using System.Xml;
using System.IO;
using System.Collections.Generic;

public class MapFileReader : MonoBehaviour 
{
	public GameObject wallPrefab;
	public GameObject doorPrefab;
	public GameObject nullPrefab;
	public GameObject roomDebugPrefab1;
	public GameObject grassPrefab;
	public GameObject levelBasePrefab;

	public TileMaterialManager tileMaterialManager;
	public HouseGenerator houseGenerator;

	public Vector3[] PlayerStartPositions;
	public Vector3 MonsterStartPosition;

	/// <summary>
	/// Converts between pixels and tiles: a pixel value of 96 becomes 1.5 tiles.
	/// TileMaterialManager also uses this value to divide its atlas.
	/// </summary>
	public readonly int PIXELS_PER_TILE = 64;

	private List<Room> rooms;
	private Dictionary<Room.RoomType, List<Room>> roomDict;
	private Transform levelBase;
	/// <summary>
	/// The documents are kept in config order; Room.XmlDocumentIndex is an index into this list.
	/// </summary>
	private List<XmlDocument> inputDocList;
	
	public void Init()
	{
		roomDict = new Dictionary<Room.RoomType, List<Room>>();

		if(levelBase == null)
		{
			// The scene object named "Level" is looked up only when no base has been found yet.
			levelBase = GameObject.Find("Level").transform;
		}

		// The config is read from the TextAsset text in Resources, not from the file path built
		// below.
		var configReader = new XmlTextReader(new StringReader(((TextAsset)Resources.Load("LevelData/MapLoaderConfig")).text)) as XmlReader;
		string path = Application.dataPath + "/Resources/LevelData/MapLoaderConfig.xml";

		XmlDocument doc = new XmlDocument();
		doc.Load(configReader);

		/*
			We implement here the idea behind the new map loading system. Rather than load
			a file directly, as in previous versions, we now have new xml to define which
			files we load. Please configure MapLoaderConfig to suit your specfic needs. For
			a sample as to how this is used, please open the xml.
		*/

		inputDocList = new List<XmlDocument>();
		rooms = new List<Room>();

		XmlNodeList inputNodes = doc.SelectNodes("//file");
		foreach(XmlNode input in inputNodes)
		{
			// Resources.Load takes paths without extensions, so the text before the first dot is
			// kept. For example, "rooms.xml" becomes "LevelData/rooms".
			string updatedPath = ("LevelData/" + input.Attributes["name"].Value.Split('.')[0]);
			var dataReader = new XmlTextReader(new StringReader(((TextAsset)Resources.Load(updatedPath)).text)) as XmlReader;
			path = Application.dataPath + "/Resources/LevelData/" + input.Attributes["name"].Value;
			
			XmlDocument dataDoc = new XmlDocument();
			dataDoc.Load(dataReader);
			inputDocList.Add(dataDoc);
		}
		
		// Rooms are indexed only after every listed document has been loaded, because loadRooms
		// walks inputDocList.
		loadRooms();
	}
	
	//these are the main 'maps' or levels we are loading; one is picked at random from those found
	public Tile[,] LoadBaseMap()
	{
		// Base maps are gathered from all loaded documents, using the "ML" name prefix to tell
		// them apart from room maps.
		List<XmlNode> mapNodes = new List<XmlNode>();
		foreach(XmlDocument doc in inputDocList)
		{
			XmlNodeList baseMapNodes = doc.SelectNodes("//map");
			if(baseMapNodes != null)
			{
				foreach(XmlNode mapNode in baseMapNodes)
				{
					if(mapNode.Attributes["name"].Value.StartsWith("ML"))
					{
						mapNodes.Add(mapNode);
					}
				}
			}
		}
		if(mapNodes.Count <= 0)
		{
			Debug.LogError ("No base maps found by MapFileReader in XML input documents.");
		}
		// The integer Random.Range excludes its upper bound, so the chosen index runs from 0 to
		// Count - 1.
		XmlNode selectedLevel = mapNodes[UnityEngine.Random.Range(0, mapNodes.Count)];

		// Only the layer named background sets the map size and tile contents.
		XmlNode layerNode = selectedLevel.SelectSingleNode("layers/layer[@name='background']");
		
		int tilesWide = Int32.Parse(layerNode.Attributes["width"].Value);
		int tilesHigh = Int32.Parse(layerNode.Attributes["height"].Value); 
		Tile[,] map = new Tile[tilesWide,tilesHigh];
		
		//load in dimensions for the map to build out of tiles; may not have this if level is made completely of indepent rooms
		for(int i = 0; i < tilesWide; i++)
		{
			for(int j = 0; j < tilesHigh; j++)
			{
				map[i, j] = new Tile(i, j);
			}
		}

		// Grid nodes come in row order. With tilesWide 10, node 23 lands at col 3, row 2.
		XmlNode tileData = layerNode.SelectSingleNode("griddata");
		XmlNodeList tileNodes = tileData.SelectNodes("grid");
		
		int col, row;
		for(int i = 0; i < tileNodes.Count; i++)
		{
			//col goes horizontally left to right and row goes vertically, bottom to top.
			col = i % tilesWide;
			row = i / tilesWide;

			short tileIndex = Int16.Parse(tileNodes[i].Attributes["tile"].Value);

			map[col,row].imageId = tileIndex;
			// imageId keeps the raw atlas index, while type is whatever houseGenerator maps that
			// index to.
			map[col, row].type = houseGenerator.GetTileTypeByTileIndex(tileIndex);
		}

		XmlNode entitiesNode = selectedLevel.SelectSingleNode("layers/layer[@name='entities']/entities");
		if(entitiesNode != null)
		{
			// There is room for four player starts. When a map has no entities layer, the
			// positions from an earlier call are left as they were.
			PlayerStartPositions = new Vector3[4];
			int playerStartsFound = 0;
			XmlNodeList entityNodes = entitiesNode.SelectNodes("entity");
			foreach(XmlNode entityNode in entityNodes)
			{
				XmlAttributeCollection attribs = entityNode.Attributes;
				// Only the integer part of the pixel value is kept before scaling: "200.75"
				// becomes 200, then 3.125 tiles. The XML y value becomes the world z value at
				// height 0.8.
				float x = pixToUnitScale(Int32.Parse(attribs["x"].Value.Split('.')[0]));
				float y = pixToUnitScale(Int32.Parse(attribs["y"].Value.Split('.')[0]));
				if(attribs["parentname"].Value == "playerStart")
				{
					PlayerStartPositions[playerStartsFound] = new Vector3(x, 0.8f, y);
					playerStartsFound++;
					Debug.Log("FoundPlayerStartLoc");
				}
				else if(attribs["parentname"].Value == "monsterStart")
				{
					MonsterStartPosition = new Vector3(x, 0.8f, y);
				}
				else
				{
					Debug.Log("Unrecognized entity name: " + attribs["parentname"].Value);
				}
			}
		}
		
		return map;
	}	
	
	/// <summary>
	/// Room maps are named with underscores, and the second part picks the type. A part that
	/// matches no case leaves Type at the enum default, KITCHEN.
	/// </summary>
	private void loadRooms()
	{
		Debug.Log ("LOAD ROOMS");
		// For each input document loaded in, find all rooms within them.
		// For each room found, create a room object, so that we can load in terms of rooms, rather than tiles
		// Also add the room object to a dictionary, binned by type
		for(int i = 0; i < inputDocList.Count; i++)
		{
			XmlDocument inputDoc = inputDocList[i];
			XmlNodeList roomNodes = inputDoc.SelectNodes("//map");
			foreach(XmlNode roomNode in roomNodes)
			{
				if(roomNode.Attributes["name"].Value.StartsWith("room"))
				{
					Room nextRoom = new Room();
					string[] splitName = roomNode.Attributes["name"].Value.Split('_');
					string typeString = splitName[1];
					switch (typeString)
					{
					case "kitchen":
						nextRoom.Type = Room.RoomType.KITCHEN;
						break;
					case "livingroom":
						nextRoom.Type = Room.RoomType.LIVING_ROOM;
						break;
					case "bathroom":
						nextRoom.Type = Room.RoomType.BATHROOM;
						break;
					case "bedroom":
						nextRoom.Type = Room.RoomType.BEDROOM;
						break;
					case "diningroom":
						nextRoom.Type = Room.RoomType.DINING_ROOM;
						break;
					case "closet":
						nextRoom.Type = Room.RoomType.CLOSET;
						break;
					case "study":
						nextRoom.Type = Room.RoomType.STUDY;
						break;
					case "servants":
						nextRoom.Type = Room.RoomType.SERVANTS;
						break;
					case "treasure":
						nextRoom.Type = Room.RoomType.TREASURE;
						break;
					case "courtyard":
						nextRoom.Type = Room.RoomType.COURTYARD;
						break;
					case "other":
						nextRoom.Type = Room.RoomType.OTHER;
						break;
					case "wine":
						nextRoom.Type = Room.RoomType.WINE;
						break;
					case "crypt":
						nextRoom.Type = Room.RoomType.CRYPT;
						break;
					case "hall":
						nextRoom.Type = Room.RoomType.HALL;
						break;
					case "larder":
						nextRoom.Type = Room.RoomType.LARDER;
						break;
					case "evil":
						nextRoom.Type = Room.RoomType.EVIL;
						break;
					}

					// The document index and id together let later calls find this map again with
					// an XPath id lookup; if ids repeat within one document, SelectSingleNode
					// returns the first match.
					nextRoom.XmlDocumentIndex = i;
					nextRoom.RoomId = Int32.Parse(roomNode.Attributes["id"].Value);

					// The room's dimensions come from its first layer.
					XmlNode layerNode = roomNode.SelectSingleNode ("layers/layer");
					nextRoom.Cols = Int32.Parse(layerNode.Attributes["width"].Value);
					nextRoom.Rows = Int32.Parse(layerNode.Attributes["height"].Value);

					rooms.Add(nextRoom);
					if(roomDict.ContainsKey(nextRoom.Type))
					{
						roomDict[nextRoom.Type].Add(nextRoom);
					}
					else
					{
						List<Room> newList = new List<Room>();
						newList.Add(nextRoom);
						roomDict.Add(nextRoom.Type, newList);
					}
				}
			}
		}
	}

	/// <summary>
	/// Only the north grid is loaded here; Room.GenerateTileMap derives the other facings from it.
	/// A second call for the same room makes Dictionary.Add throw, and HasTilesLoaded lets callers
	/// avoid that.
	/// </summary>
	public void LoadRoomTiles(Room room)
	{
		XmlNode roomNode = inputDocList[room.XmlDocumentIndex].SelectSingleNode("//map[@id='" + room.RoomId + "']");
		XmlNode layerNode = roomNode.SelectSingleNode ("layers/layer");
		int cols = Int32.Parse(layerNode.Attributes["width"].Value);
		int rows = Int32.Parse(layerNode.Attributes["height"].Value);
		// The tile values come from the background layer, while the width and height come from the
		// room's first layer.
		XmlNodeList gridNodes = roomNode.SelectNodes("layers/layer[@name='background']/griddata/grid");
		short[,] map = new short[cols, rows];

		int index = 0;
		foreach(XmlNode gridNode in gridNodes)
		{
			//col goes horizontally left to right and row goes vertically, bottom to top.
			int col = index % cols;
			int row = index / cols;
			
			short tileIndex = Int16.Parse(gridNode.Attributes["tile"].Value);
			map[col, row] = tileIndex;

			index++;
		}
		room.TileMaps.Add(Direction.N, map);
		room.HasTilesLoaded = true;
	}

	public List<Room> GetAllRoomsByType(Room.RoomType type)
	{
		// Throws KeyNotFoundException when no room of that type was found in any document.
		return roomDict[type];
	}

	//pass back a list of entities; these entities will need to have their materials assigned later, as well as their parents.
	public List<Entity> LoadRoomEntities(Room room, Direction orientation, int roomCol, int roomRow)
	{
		Transform entitiesBase = levelBase.Find("MainFloor").Find("Entities");
		XmlNode roomNode = inputDocList[room.XmlDocumentIndex].SelectSingleNode("//map[@id='" + room.RoomId + "']");
		List<Entity> entityObjects = new List<Entity>();
		XmlNode entitiesNode = roomNode.SelectSingleNode("layers/layer/entities");
		if(entitiesNode != null)
		{
			XmlNodeList entityNodes = entitiesNode.SelectNodes("entity");
			foreach(XmlNode entityNode in entityNodes)
			{
				XmlAttributeCollection entityAttributes = entityNode.Attributes;
				float xpos = pixToUnitScale(Int32.Parse(entityAttributes["x"].Value.Split('.')[0]));
				float ypos = pixToUnitScale(Int32.Parse(entityAttributes["y"].Value.Split('.')[0]));

				// The flags are true when the attribute text starts with "t"; the position is
				// room-local, in tiles.
				Entity newEnt = new Entity(entityAttributes["parentname"].Value, new Vector2(pixToUnitScale(Int32.Parse(entityAttributes["x"].Value.Split('.')[0])), pixToUnitScale(Int32.Parse(entityAttributes["y"].Value.Split('.')[0]))), entityAttributes["fliph"].Value.StartsWith("t"), entityAttributes["flipv"].Value.StartsWith ("t"), entityAttributes["rotate"].Value.StartsWith ("t"), true);


				// Width and height come from the parent entity's image definition with the same
				// name in the room's document.
				XmlAttributeCollection parentAttributes = inputDocList[room.XmlDocumentIndex].SelectSingleNode("//parententities/parententity[@name='" + newEnt.Name + "']/image").Attributes;
				newEnt.Width = pixToUnitScale(Int32.Parse(parentAttributes["width"].Value));
				newEnt.Height = pixToUnitScale(Int32.Parse(parentAttributes["height"].Value));
				entityObjects.Add(newEnt);
			}

			foreach(Entity ent in entityObjects)
			{
				Vector3 entityPos = new Vector3 (0f, 0f, 0f);
				float tempX = ent.PositionInRoom.x;
				float tempZ = ent.PositionInRoom.y;

				// The XML position is the entity's corner, so half its size is added to reach its
				// center; rotated entities swap width and height. For example, a 2×1 entity at
				// (2,1) is centered at (3,1.5).
				if (ent.Rotate) {
					tempX += ent.Height / 2f;
					tempZ += ent.Width / 2f;
				}
				else {
					tempX += ent.Width / 2f;
					tempZ += ent.Height / 2f;
				}
				
				// The center is turned to the room's facing. For an 8-column, 6-row room with
				// center (3,1.5), W gives (1.5,5), E gives (4.5,3) and S gives (5,4.5); N leaves
				// it unchanged.
				if(orientation == Direction.N)
				{
					entityPos.x = tempX;
					entityPos.z = tempZ;
				}
				else if(orientation == Direction.W)
				{
					entityPos.x = tempZ;
					entityPos.z = room.Cols - tempX;
				}
				else if(orientation == Direction.E)
				{
					entityPos.x = room.Rows - tempZ;
					entityPos.z = tempX;
				}
				else
				{
					entityPos.x = room.Cols - tempX;
					entityPos.z = room.Rows - tempZ;
				}
				
				// roomCol and roomRow shift the room-local position to the room's place on the
				// full map.
				entityPos.x += roomCol;
				entityPos.z += roomRow;
				
				ent.Position = entityPos;
				
				
				//determine if we need to scaleby -1, and do so; this allows for flipping an object without a custom import of a backwards thing.
				Vector3 scaleVector = new Vector3(1,1,1);
				Vector3 rotationVector = new Vector3 ();
				// An entity without the horizontal flip gets -1 scale on x, or on z when rotated;
				// the vertical flip mirrors the other axis.
				if(ent.Rotate)
				{
					rotationVector.y += 90;
					if(!ent.FlipHorizontal) { scaleVector.z = -1; }
					if(ent.FlipVertical) { scaleVector.x = -1; }
				}
				else
				{
					if(!ent.FlipHorizontal) { scaleVector.x = -1; }
					if(ent.FlipVertical) { scaleVector.z = -1; }
				}
				
				// Facing adds yaw on top of the entity's own 90 degrees: W +90, E -90, S +180. A
				// rotated entity in a W-facing room therefore ends at 180.
				if(orientation == Direction.W) { rotationVector.y += 90; }
				else if(orientation == Direction.E) { rotationVector.y -= 90; }
				else if(orientation == Direction.S) { rotationVector.y += 180; }
				
				ent.Rotation = Quaternion.Euler(rotationVector);
				ent.ScaleVector = scaleVector;
			}
		}
		return entityObjects;
	}
	
	private float pixToUnitScale(int pixelVal)
	{
		// Integer pixels divided by 64 give tiles: 32 becomes 0.5.
		return (float)pixelVal/(float)PIXELS_PER_TILE;
	}
	
	private float unitToPixelScale(float unitVal)
	{
		return unitVal * PIXELS_PER_TILE;
	}
}
