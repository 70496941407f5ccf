/*
 * Builds a grid level when the scene starts. It fills a column-by-row tile grid with grass, then
 * draws stacked bands of wall tiles that drift sideways as they climb the rows, and finally
 * instantiates one prefab per non-floor tile under the level base's "Tiles" child. generateFrame
 * must fill the grid before Start's loop reads it.
 */
using UnityEngine;

public class HouseFrame : MonoBehaviour {

	public GameObject wallPrefab;
	public GameObject doorPrefab;
	public GameObject nullPrefab;
	public GameObject grassPrefab;
	public GameObject levelBasePrefab;
	public int rows = 100;
	public int cols = 100;
	public int minRoomSize = 3;
	public int maxRoomSize = 18;

	enum Direction
	{
		N,
		S,
		E,
		W
	};
	public enum TileType
	{
		FLOOR,
		WALL,
		DOOR,
		NONE,
		GRASS
	};

	private TileType[,] tiles;
	private int[,] rooms;
	private GameObject levelBase;
	
	void Start () {
		// Indexed [column, row], matching world x and z below.
		tiles = new TileType[cols, rows];
		generateFrame();
		levelBase = (GameObject)Instantiate(levelBasePrefab, Vector3.zero, Quaternion.identity);
		// Tiles stand at x = column and z = row. For 100 columns, 49.5 puts the floor edges at -0.5
		// and 99.5, around tile centres 0 to 99.
		levelBase.transform.FindChild("Floor").position = new Vector3(cols/2f - 0.5f, 0.0f, rows/2f - 0.5f);
		levelBase.transform.FindChild("Floor").localScale = new Vector3(cols, 0.5f, rows);
		for (int i = 0; i < cols; i++) {
			for (int j = 0; j < rows; j++) {
				Transform parent = levelBase.transform.FindChild("Tiles");
				GameObject tile = null;
				// A FLOOR tile matches no branch, so it gets no object; grass sits low at 0.05 to
				// lie on the floor.
				if (tiles[i,j] == TileType.WALL) {
					tile = (GameObject)Instantiate(wallPrefab, new Vector3(i, 1.5f, j), Quaternion.identity);
				}
				if (tiles[i,j] == TileType.DOOR) {
					tile = (GameObject)Instantiate(doorPrefab, new Vector3(i, 1.5f, j), Quaternion.identity);
				}
				if (tiles[i,j] == TileType.NONE) {
					tile = (GameObject)Instantiate(nullPrefab, new Vector3(i, 1.5f, j), Quaternion.identity);
				}
				if (tiles[i,j] == TileType.GRASS) {
					tile = (GameObject)Instantiate(grassPrefab, new Vector3(i, 0.05f, j), Quaternion.identity);
				}
				if (tile != null) {
					tile.transform.parent = parent;
				}
			}
		}
	}

	void generateFrame() {
		// Generate a frame to work with
		for (int i = 0; i < cols; i++)
			for (int j = 0; j < rows; j++)
				tiles[i, j] = TileType.GRASS;

		int startToBottomWallBuffer = 3;
		int endToBottomWallBuffer = minRoomSize+1;
		int startCol = startToBottomWallBuffer;
		int endCol = cols/2 - endToBottomWallBuffer;
		int startRow = minRoomSize;
		int endRow = rows - 1 - minRoomSize;
		int curRow = startRow;
		int maxWidth = cols/2;
		int minWidth = minRoomSize;
		// With 100 columns and minRoomSize 3: startCol 3, endCol 50 - 4 = 46, so curCol starts at
		// 3 + 23 = 26.
		int curCol = startCol + endCol/2;
		// Integer Random.Range excludes its upper bound, so width starts between minWidth and
		// maxWidth - 1.
		int width = Random.Range(minWidth, maxWidth);
		int randomSquareBuffer = maxRoomSize;

		if (endCol - startCol <= 0) {
			Debug.Log("Map is not wide enough to complete frame generation. Either reduce room size or increase the number of columns.");
			return;
		}
		// Each pass paints one band of height rows, width tiles wide from curCol, then varies
		// width, height and position for the next band.
		while (curRow < endRow) {
			int height = Random.Range(minRoomSize, maxRoomSize);
			width = width + Random.Range(-(maxRoomSize-minRoomSize), maxRoomSize-minRoomSize);
			// Half the time the band shifts left or right by 0 to maxRoomSize - 1 columns.
			int toMove = Random.Range(0,randomSquareBuffer);
			if (Random.Range(0,2) == 0) {
				if (Random.Range(0,2) == 0) {
					curCol += toMove;
				}
				else {
					curCol -= toMove;
				}
			}
			if (width < minWidth) {
				width = minWidth;
			}
			else if (width > maxWidth) {
				width = maxWidth;
			}
			// Only the start column is clamped, so a band can run past cols/2; the check at j
			// keeps writes inside the grid.
			if (curCol > endCol) {
				curCol = endCol;
			}
			else if (curCol < startCol) {
				curCol = startCol;
			}
			// Trims the last band to end at endRow; the loop condition keeps height at least 1, so
			// curRow always advances.
			if (height > endRow - curRow) {
				height = endRow - curRow;
			}
			for (int i = 0; i < height; i++) {
				Debug.Log("Width: " + width);
				Debug.Log("CurRow: " + curRow);
				Debug.Log("CurCol: " + curCol);
				for (int j = curCol; j < curCol+width; j++) {
					if (j <= cols - 1) {
						tiles[j, curRow] = TileType.WALL;
					}
				}
				curRow += 1;
			}
		}
	}

	void Update () {
	
	}
}
