/*
 * Builds a random tile dungeon on a cols × rows grid and turns it into scene objects. Generate
 * fills the grid with WALL, carves one random room, then repeatedly has addRectRoom attach new
 * rectangular rooms through single DOOR tiles to wall tiles that touch existing floor. It then
 * marks walls buried among walls as NONE, labels connected floor regions in rooms, and
 * instantiates one prefab per non-floor tile. The tiles array is shared by every helper, so it
 * must be filled before any location or graph helper runs.
 */
using UnityEngine;
using System.Collections.Generic;

public class Dungeon : MonoBehaviour {
    public GameObject wallPrefab;
    public GameObject doorPrefab;
    public GameObject nullPrefab;
    public GameObject roomDebugPrefab1;
    public GameObject levelBasePrefab;

	/// <summary>
	/// Indexed [x, y], with x in 0..cols-1 and y in 0..rows-1; tile (x, y) is placed at world (x,
	/// 1.5, y), so grid y becomes world z.
	/// </summary>
	private TileType[,] tiles;
    /// <summary>
    /// Region label per tile from generateRoomMap: -1 outside any floor region, otherwise a room
    /// index starting at 0.
    /// </summary>
    private int[,] rooms;
    /// <summary>
    /// Node id of each tile in the latest hallway graph, or -1; generateHallwayNavGraph writes it
    /// and addHallway reads it to snap endpoints onto that graph.
    /// </summary>
    private int[,] hallBuildNodes;
    private GameObject levelBase;

	/// <summary>
	/// Fraction of room attempts made; with 100 attempts the last value is 99/100 = 0.99.
	/// </summary>
	private float percentageDone;

	/// <summary>
	/// Generate makes (int)(rows*cols*density)/8 room attempts: 100 × 100 × 0.08 = 800, which gives
	/// 100 attempts.
	/// </summary>
	public float density = 0.08f;
	public int rows = 100;
	public int cols = 100;
	/// <summary>
	/// Sides are drawn with Random.Range(min, max), whose integer max is exclusive, so the defaults
	/// give sides of 3 to 17 tiles.
	/// </summary>
	public int minRoomSize = 3;
	public int maxRoomSize = 18;

	void Start () {
		Generate();
	}

	public void Generate () {
		Debug.Log("Generating dungeon.");

        levelBase = Instantiate(levelBasePrefab, Vector3.zero, Quaternion.identity) as GameObject;
        // Tile cells sit on integer coordinates 0..cols-1, whose midpoint is cols/2 - 0.5, e.g.
        // 49.5 for cols = 100, so the floor is centred under the grid.
        levelBase.transform.FindChild("Floor").position = new Vector3(cols / 2f - 0.5f, 0, rows / 2f - 0.5f);
        levelBase.transform.FindChild("Floor").localScale = new Vector3(cols, 0.5f, rows);

		//Initialize full wall map
		tiles = new TileType[cols, rows];

		//Number of iterations we will make. General level size is proportional to 'density'
		int iterations = (int)(rows * cols * density);

		// Everything starts as WALL; rooms and doors are carved out later, so any tile no step
		// touches stays solid.
		for ( int x = 0; x < cols; x++ ) {
			for ( int y = 0; y < rows; y++ ) {
				tiles[x, y] = TileType.WALL;
			}
		}

		//Generate the first room
		int roomWidth = Random.Range(minRoomSize, maxRoomSize);
		int roomHeight = Random.Range(minRoomSize, maxRoomSize);
		// The exclusive bound keeps the room between column 1 and cols-2, leaving a wall border:
		// with cols = 100 and width 17, x is 1..81 and the last floor column is at most 97.
		int roomXPos = Random.Range(1, cols - 1 - roomWidth);
		int roomYPos = Random.Range(1, rows - 1 - roomHeight);

		for ( int x = roomXPos; x < roomXPos + roomWidth; x++ ) {
			for ( int y = roomYPos; y < roomYPos + roomHeight; y++ ) {
				tiles[x, y] = TileType.FLOOR;
			}
		}

		//Now we iterate for more rooms
		for ( int loop = 0; loop < (iterations/8); loop++ ) {
            // About 95 of 100 attempts call addRectRoom; its false result, when no room fits, is
            // ignored, so the room count is random and at most the attempt count.
            if (Random.Range(0,100) < 95) {
                addRectRoom();
            }
			// iterations/8 is integer division; when it is 0 the loop body never runs, so this
			// division is never by zero.
			percentageDone = (float)loop / (float)(iterations/8);
		}



        //Remove redundant wall pillars from them corners
        List<Vector2> pillarList = new List<Vector2>();
        // An index outside the grid throws, and each catch counts that side as wall, so border
        // tiles next to solid wall also reach 8; corner (0,0) counts its five off-grid neighbours
        // this way.
        for (int x = 0; x < cols; x++) {
            for (int y = 0; y < rows; y++) {
                if (tiles[x, y] == TileType.WALL) {
                    int count = 0;
                    try { if (tiles[x + 1, y] == TileType.WALL) { count++; } }
                    catch { count++; }
                    try { if (tiles[x - 1, y] == TileType.WALL) { count++; } }
                    catch { count++; }
                    try { if (tiles[x, y + 1] == TileType.WALL) { count++; } }
                    catch { count++; }
                    try { if (tiles[x, y - 1] == TileType.WALL) { count++; } }
                    catch { count++; }
                    try { if (tiles[x + 1, y + 1] == TileType.WALL) { count++; } }
                    catch { count++; }
                    try { if (tiles[x - 1, y - 1] == TileType.WALL) { count++; } }
                    catch { count++; }
                    try { if (tiles[x - 1, y + 1] == TileType.WALL) { count++; } }
                    catch { count++; }
                    try { if (tiles[x + 1, y - 1] == TileType.WALL) { count++; } }
                    catch { count++; }
                    // Any wall touching floor or door, even diagonally, falls short of 8 and keeps
                    // its wall prefab, forming the visible room outline.
                    if (count == 8) {
                        pillarList.Add(new Vector2(x, y));
                    }

                }
            }
        }


        //Generate rooms
        generateRoomMap();

        // Positions were collected first and changed only now, so turning one pillar into NONE
        // cannot lower its neighbours' wall counts during the scan.
        foreach (Vector2 pillarLoc in pillarList) {
            tiles[(int)pillarLoc.x, (int)pillarLoc.y] = TileType.NONE;
        }



		//Actually setting the tiles
		for ( int x = 0; x < cols; x++ ) {
			for ( int y = 0; y < rows; y++ ) {
                Transform tileParent = levelBase.transform.FindChild("Tiles");
                GameObject tile = null;

				// FLOOR tiles get no object here; the scaled floor of the level base lies under
				// them.
				if ( tiles[x, y] == TileType.WALL )
                    tile = Instantiate(wallPrefab, new Vector3(x, 1.5f, y), Quaternion.identity) as GameObject;

                if (tiles[x, y] == TileType.DOOR)
                    tile = Instantiate(doorPrefab, new Vector3(x, 1.5f, y), Quaternion.identity) as GameObject;

                if (tiles[x, y] == TileType.NONE)
                    tile = Instantiate(nullPrefab, new Vector3(x, 1.5f, y), Quaternion.identity) as GameObject;

                // tile stays null for FLOOR and any other unhandled type, so only created objects
                // are parented under "Tiles".
                if (tile != null) {
                    tile.transform.parent = tileParent;
                }

			}
		}
	}

    /// <summary>
    /// Side of the door on which addRectRoom places a new room.
    /// </summary>
    private enum Direction {
        N, S, E, W
    }

    /// <summary>
    /// Generate instantiates wallPrefab, doorPrefab or nullPrefab for WALL, DOOR and NONE, and
    /// nothing for the other values.
    /// </summary>
    public enum TileType {
        FLOOR, WALL, DOOR, GRASS, NONE
    };

    /// <summary>
    /// Picks two wall tiles that each border exactly one floor tile, snaps each to a neighbouring
    /// node of the solid-wall graph, and runs A* between them. On success both endpoints become
    /// DOOR and every node on the path becomes FLOOR. Returns false with tiles unchanged when
    /// either endpoint has no neighbouring node or no path exists.
    /// </summary>
    private bool addHallway() {
        generateRoomMap();
        // Built from the current tiles; it also refreshes hallBuildNodes, which the snapping below
        // reads.
        SparseGraph hallwayNavGraph = generateHallwayNavGraph();

        Vector2 buildLocation1 = getRoomBuildLocation();
        Vector2 buildLocation2 = getRoomBuildLocation();

        int seedNode1 = -1;
        int seedNode2 = -1;
        // Snap to nav nodes
        if (buildLocation1.x - 1 > 0 && hallBuildNodes[(int)buildLocation1.x - 1, (int)buildLocation1.y] != -1) {
            seedNode1 = hallBuildNodes[(int)buildLocation1.x - 1, (int)buildLocation1.y];
        }

        // Every matching side overwrites the seed, so when several neighbours are graph nodes the
        // last check wins: y+1, then y-1, then x+1, then x-1.
        if (buildLocation1.x + 1 <= cols && hallBuildNodes[(int)buildLocation1.x + 1, (int)buildLocation1.y] != -1) {
            seedNode1 = hallBuildNodes[(int)buildLocation1.x + 1, (int)buildLocation1.y];
        }

        if (buildLocation1.y - 1 >= 0 && hallBuildNodes[(int)buildLocation1.x, (int)buildLocation1.y - 1] != -1) {
            seedNode1 = hallBuildNodes[(int)buildLocation1.x, (int)buildLocation1.y - 1];
        }

        if (buildLocation1.y + 1 <= rows - 1 && hallBuildNodes[(int)buildLocation1.x, (int)buildLocation1.y + 1] != -1) {
            seedNode1 = hallBuildNodes[(int)buildLocation1.x, (int)buildLocation1.y + 1];
        }


        // Snap to nav nodes
        if (buildLocation2.x - 1 > 0 && hallBuildNodes[(int)buildLocation2.x - 1, (int)buildLocation2.y] != -1) {
            seedNode2 = hallBuildNodes[(int)buildLocation2.x - 1, (int)buildLocation2.y];
        }

        if (buildLocation2.x + 1 <= cols && hallBuildNodes[(int)buildLocation2.x + 1, (int)buildLocation2.y] != -1) {
            seedNode2 = hallBuildNodes[(int)buildLocation2.x + 1, (int)buildLocation2.y];
        }

        if (buildLocation2.y - 1 >= 0 && hallBuildNodes[(int)buildLocation2.x, (int)buildLocation2.y - 1] != -1) {
            seedNode2 = hallBuildNodes[(int)buildLocation2.x, (int)buildLocation2.y - 1];
        }

        if (buildLocation2.y + 1 <= rows - 1 && hallBuildNodes[(int)buildLocation2.x, (int)buildLocation2.y + 1] != -1) {
            seedNode2 = hallBuildNodes[(int)buildLocation2.x, (int)buildLocation2.y + 1];
        }

        // -1 means that endpoint has no neighbouring graph node.
        if (seedNode1 != -1 && seedNode2 != -1) {
            AStarPlanner aPlanner = new AStarPlanner(hallwayNavGraph);
            List<GraphNode> path = aPlanner.FindPath(seedNode1, seedNode2);
            if (path != null) {
                tiles[(int)buildLocation1.x, (int)buildLocation1.y] = TileType.DOOR;
                tiles[(int)buildLocation2.x, (int)buildLocation2.y] = TileType.DOOR;
                foreach (GraphNode node in path) {
                    // Graph nodes are created at (x, 1, y), so Position.z carries the grid y.
                    tiles[(int)node.Position.x, (int)node.Position.z] = TileType.FLOOR;
                }
                return true;
            }
        }




		return false;
	}

    /// <summary>
    /// Takes a wall tile with exactly one floor neighbour and puts a random-size room on the side
    /// away from that floor, with the door against the room's edge. The room is carved only if it
    /// fits inside the border and it and a one-tile ring are all WALL; on any failure it returns
    /// false and tiles stay unchanged.
    /// </summary>
    private bool addRectRoom() {
        Vector2 buildLocation = getRoomBuildLocation();
        int doorX = (int)buildLocation.x;
        int doorY = (int)buildLocation.y;

        if (tiles[doorX, doorY] != TileType.WALL) {
            return false;
        }

        // The tile lies in 1..cols-2 by 1..rows-2 with exactly one floor neighbour, so the ±1
        // reads stay in the grid and one test matches. Floor at x+1 gives W (room at lower x),
        // floor at y+1 gives N (room at lower y).
        Direction roomDirection = Direction.N;
        if (tiles[doorX + 1, doorY] == TileType.FLOOR)
            roomDirection = Direction.W;
        if (tiles[doorX - 1, doorY] == TileType.FLOOR)
            roomDirection = Direction.E;
        if (tiles[doorX, doorY + 1] == TileType.FLOOR)
            roomDirection = Direction.N;
        if (tiles[doorX, doorY - 1] == TileType.FLOOR)
            roomDirection = Direction.S;


        int roomWidth = Random.Range(minRoomSize, maxRoomSize);
        int roomHeight = Random.Range(minRoomSize, maxRoomSize);
        int roomXPos = 0;
        int roomYPos = 0;

        if (roomDirection == Direction.N) {
            // The start runs from doorX - w + 1 to doorX - 1, so the door's column is inside the
            // room: doorX = 10, w = 4 gives start 7, 8 or 9. The range is empty for widths below
            // 2.
            roomXPos = Random.Range(doorX - roomWidth + 1, doorX);
            // The room ends at row doorY - 1, right against the door.
            roomYPos = doorY - roomHeight;
        } else if (roomDirection == Direction.S) {
            roomXPos = Random.Range(doorX - roomWidth + 1, doorX);
            roomYPos = doorY + 1;
        } else if (roomDirection == Direction.E) {
            roomXPos = doorX + 1;
            roomYPos = Random.Range(doorY - roomHeight + 1, doorY);
        } else if (roomDirection == Direction.W) {
            roomXPos = doorX - roomWidth;
            roomYPos = Random.Range(doorY - roomHeight + 1, doorY);
        }

        // Keeps the room within 1..cols-2 and 1..rows-2, so the ring scanned next stays inside the
        // grid.
        if (roomXPos < 1 || roomXPos + roomWidth > cols - 1 || roomYPos < 1 || roomYPos + roomHeight > rows - 1) {
            return false;
        }

        // Requiring the room and its ring to be all WALL keeps new rooms from touching existing
        // floor. The door lies on this ring and is still WALL here, which is why it is set only
        // after the check.
        for (int x = roomXPos - 1; x < roomXPos + roomWidth + 1; x++) {
            for (int y = roomYPos - 1; y < roomYPos + roomHeight + 1; y++) {
                if (tiles[x, y] != TileType.WALL) {
                    return false;
                }
            }
        }

        tiles[doorX, doorY] = TileType.DOOR;

        for (int x = roomXPos; x < roomXPos + roomWidth; x++) {
            for (int y = roomYPos; y < roomYPos + roomHeight; y++) {
                tiles[x, y] = TileType.FLOOR;
            }
        }
        return true;
    }

    /// <summary>
    /// Gives each edge-connected region of FLOOR tiles its own index in rooms, numbered in scan
    /// order with x outer and y inner. DOOR is not FLOOR, so rooms joined only by a door get
    /// different indexes.
    /// </summary>
    private void generateRoomMap() {
        rooms = new int[cols, rows];

        int roomIter = 0;

        /// initialize with some impossible values so that we can detect empty entries
        for (int x = 0; x < cols; x++) {
            for (int y = 0; y < rows; y++) {
                rooms[x,y] = -1;
            }
        }
        /// iterate over the array to find areas that can be filled with unique numbers
        /// we skip any tile that is already filled with a number, due to this
        /// we end up with separate filled areas that we flood fill
        for ( int x = 0; x < cols; x++ ) {
            for ( int y = 0; y < rows; y++ ) {
                // Cells already labelled 0 are skipped; all others go to roomFloodFill, which
                // rejects anything labelled or not FLOOR, and roomIter advances only when a new
                // region was filled.
                if ( rooms[x, y] !=0 ) {
                    bool didAssignValue = roomFloodFill(roomIter, x, y);
                    if ( didAssignValue )
                        roomIter++;
                }
            }
        }
    }

    // Run floodfill on the tiles to generate rooms
    private bool roomFloodFill(int roomIndex, int tileX, int tileY) {
        // Only the outer call's result matters: it is true when it labelled an unlabelled floor
        // tile and, through recursion, its whole region. Recursion depth grows with region size,
        // up to 17 × 17 = 289 tiles for the default largest room.
        if ( rooms[tileX, tileY] != -1 || tiles[tileX, tileY] != TileType.FLOOR ) {
            return false;
        }
        rooms[tileX, tileY] = roomIndex;
        if (tileX - 1 >= 0) {
            roomFloodFill(roomIndex, tileX - 1, tileY);
        }
        if (tileX + 1 <= cols) {
            roomFloodFill(roomIndex, tileX + 1, tileY);
        }
        if (tileY - 1 >= 0) {
            roomFloodFill(roomIndex, tileX, tileY - 1);
        }
        if (tileY + 1 <= rows) {
            roomFloodFill(roomIndex, tileX, tileY + 1);
        }
        return true;
    }

    /// <summary>
    /// Draws random wall tiles, keeping the first interior one with exactly one floor neighbour.
    /// Rejected candidates are removed, so each wall is tried at most once. Returns (-1, -1) when
    /// none qualifies.
    /// </summary>
    private Vector2 getHallBuildLocation() {
        List<Vector2> wallLocs = getTileLocsByType(TileType.WALL);
        while (wallLocs.Count > 0) {
            int randomIndex = Random.Range(0, wallLocs.Count);
            Vector2 tileLoc = wallLocs[randomIndex];
            if (tileLoc.x > 0 && tileLoc.x < cols - 1 && tileLoc.y > 0 && tileLoc.y < rows - 1) {
                int tileX = (int)tileLoc.x;
                int tileY = (int)tileLoc.y;

                if (tiles[tileX, tileY] == TileType.WALL &&  getCardinalTilesByType(tileX, tileY, TileType.FLOOR) == 1) {
                    return new Vector2(tileX, tileY);
                }
            }
            wallLocs.RemoveAt(randomIndex);
        }
        Debug.LogError("No valid wall build location found. Returning invalid location {-1,-1}.");
        return new Vector2(-1, -1);
    }

    /// <summary>
    /// Same rule and sentinel as getHallBuildLocation, with the interior written as 1..cols-2 and
    /// 1..rows-2.
    /// </summary>
    private Vector2 getRoomBuildLocation() {
        List<Vector2> wallLocs = getTileLocsByType(TileType.WALL);
        while (wallLocs.Count > 0) {
            int randomIndex = Random.Range(0, wallLocs.Count);
            Vector2 tileLoc = wallLocs[randomIndex];
            if (tileLoc.x >= 1 && tileLoc.x <= cols - 2 && tileLoc.y >= 1 && tileLoc.y <= rows - 2) {
                int tileX = (int)tileLoc.x;
                int tileY = (int)tileLoc.y;

                if (tiles[tileX, tileY] == TileType.WALL && getCardinalTilesByType(tileX, tileY, TileType.FLOOR) == 1) {
                    return new Vector2(tileX, tileY);
                }
            }
            wallLocs.RemoveAt(randomIndex);
        }
        Debug.LogError("No valid wall build location found. Returning invalid location {-1,-1}.");
        return new Vector2(-1, -1);
    }

    /// <summary>
    /// Scan order is x outer, y inner; the list is empty when no tile has the type.
    /// </summary>
    private List<Vector2> getTileLocsByType(TileType t) {
        List<Vector2> locations = new List<Vector2>();

        for (int x = 0; x < cols; x++) {
            for (int y = 0; y < rows; y++) {
                if (tiles[x, y] == t) {
                    locations.Add(new Vector2(x, y));
                }
            }
        }

        return locations;
    }

    /// <summary>
    /// Counts the four edge-sharing neighbours of the type, ignoring cells outside the grid, so a
    /// border tile can reach at most 3 and a corner at most 2.
    /// </summary>
    private int getCardinalTilesByType(int tileX, int tileY, TileType type) {
        int count = 0;
        if (tileX - 1 >= 0 && tiles[tileX - 1, tileY] == type) {
            count++;
        }
        if (tileX + 1 <= cols - 1 && tiles[tileX + 1, tileY] == type) {
            count++;
        }
        if (tileY - 1 >= 0 && tiles[tileX, tileY - 1] == type) {
            count++;
        }
        if (tileY + 1 <= rows - 1 && tiles[tileX, tileY + 1] == type) {
            count++;
        }

        return count;
    }

    /// <summary>
    /// Counts all eight neighbours of the type, ignoring cells outside the grid, so only a tile at
    /// least one cell from every border can reach 8.
    /// </summary>
    private int getAdjacentTilesByType(int tileX, int tileY, TileType type) {

        int count = 0;
        if (tileX - 1 >= 0) {
            if (tiles[tileX - 1, tileY] == type) { count++; }
            if (tileY - 1 >= 0 && tiles[tileX - 1, tileY - 1] == type) { count++; }
            if (tileY + 1 <= rows - 1 && tiles[tileX - 1, tileY + 1] == type) { count++; }
        }

        if (tileX + 1  <= cols - 1) {
            if (tiles[tileX + 1, tileY] == type) { count++; }
            if (tileY - 1 >= 0 && tiles[tileX + 1, tileY - 1] == type) { count++; }
            if (tileY + 1 <= rows - 1 && tiles[tileX + 1, tileY + 1] == type) { count++; }
        }

        if (tileY - 1 >= 0 && tiles[tileX, tileY - 1] == type) { count++; }
        if (tileY + 1 <= rows - 1 && tiles[tileX, tileY + 1] == type) { count++; }

        return count;
    }

    // Generates and populates a graph with the nav nodes of the tileTypes specified in 'navigableTypes'
    private SparseGraph generateNavGraph(TileType[] navigableTypes) {
        int[,] nodeIDs = new int[cols, rows];
        SparseGraph navGraph = new SparseGraph();
        
        // Determine if the tile is a navigable tile type
        bool valid = false;
        for (int x = 0; x < cols; x++) {
            for (int y = 0; y < rows; y++) {
                foreach (TileType navTileType in navigableTypes) {
                    if (tiles[x,y] == navTileType) {
                        valid = true;
                        break;
                    }
                }
                if (valid) {
                    nodeIDs[x, y] = navGraph.AddNode(new Vector3(x, 1, y));
                } else {
                    nodeIDs[x, y] = -1;
                }
                // Reset for the next tile; without it, one navigable tile would mark every later
                // tile navigable.
                valid = false;
            }
        }

        // Draw edges
        for (int x = 0; x < cols; x++) {
            for (int y = 0; y < rows; y++) {
                if ( nodeIDs[x, y] != -1 ) {
                    if (x - 1 > 0 && nodeIDs[x - 1, y] != -1) {
                        navGraph.AddEdge(nodeIDs[x, y], nodeIDs[x - 1, y], 1d);
                    }
                    if (x + 1 < cols && nodeIDs[x + 1, y] != -1) {
                        navGraph.AddEdge(nodeIDs[x, y], nodeIDs[x + 1, y], 1d);
                    }
                    if (y - 1 > 0 && nodeIDs[x, y - 1] != -1) {
                        navGraph.AddEdge(nodeIDs[x, y], nodeIDs[x, y - 1], 1d);
                    }
                    if (y + 1 < rows && nodeIDs[x, y + 1] != -1) {
                        navGraph.AddEdge(nodeIDs[x, y], nodeIDs[x, y + 1], 1d);
                    }
                }
            }
        }

        return navGraph;
    }

    /// <summary>
    /// Built like generateNavGraph, but nodes are walls whose eight neighbours are all walls, so
    /// paths never run beside floor and border walls never become nodes; ids are stored in
    /// hallBuildNodes.
    /// </summary>
    private SparseGraph generateHallwayNavGraph() {
        hallBuildNodes = new int[cols, rows];
        SparseGraph navGraph = new SparseGraph();

        bool valid = false;
        for (int x = 0; x < cols; x++) {
            for (int y = 0; y < rows; y++) {
                if (tiles[x, y] == TileType.WALL && getAdjacentTilesByType(x, y, TileType.WALL) == 8) {
                    valid = true;
                }
                if (valid) {
                    hallBuildNodes[x, y] = navGraph.AddNode(new Vector3(x, 1, y));
                } else {
                    hallBuildNodes[x, y] = -1;
                }
                valid = false;
            }
        }

        // Draw edges
        for (int x = 0; x < cols; x++) {
            for (int y = 0; y < rows; y++) {
                if (hallBuildNodes[x, y] != -1) {
                    if (x - 1 > 0 && hallBuildNodes[x - 1, y] != -1) {
                        navGraph.AddEdge(hallBuildNodes[x, y], hallBuildNodes[x - 1, y], 1d);
                    }
                    if (x + 1 < cols && hallBuildNodes[x + 1, y] != -1) {
                        navGraph.AddEdge(hallBuildNodes[x, y], hallBuildNodes[x + 1, y], 1d);
                    }
                    if (y - 1 > 0 && hallBuildNodes[x, y - 1] != -1) {
                        navGraph.AddEdge(hallBuildNodes[x, y], hallBuildNodes[x, y - 1], 1d);
                    }
                    if (y + 1 < rows && hallBuildNodes[x, y + 1] != -1) {
                        navGraph.AddEdge(hallBuildNodes[x, y], hallBuildNodes[x, y + 1], 1d);
                    }
                }
            }
        }

        return navGraph;
    }

    /// <summary>
    /// Random.Range(0, 0) returns 0, so when no tile has the type, locs[0] throws
    /// ArgumentOutOfRangeException.
    /// </summary>
    public Vector2 GetRandomTileOfType(TileType type) {
        List<Vector2> locs = getTileLocsByType(type);
        return locs[Random.Range(0, locs.Count)];
    }
}
