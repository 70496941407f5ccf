/*
 * Builds and caches one material per tile index, each cut from a single atlas texture. Start sizes
 * the cache from the atlas dimensions and PIXELS_PER_TILE. GetTileMaterial(int) creates a material
 * the first time an index is requested and returns the cached one afterward. The TileType overload
 * first maps a type to a fixed atlas index.
 */
using UnityEngine;

public class TileMaterialManager : MonoBehaviour 
{
	public Texture2D tileMap;
	public MapFileReader mapFileReader;
	private Material[] materials;
	private int cols, rows;

	void Start () 
	{
		cols = tileMap.width / mapFileReader.PIXELS_PER_TILE;
		rows = tileMap.height / mapFileReader.PIXELS_PER_TILE;
		// Tile indices start at 1, so one extra slot keeps the highest index in range.
		materials = new Material[cols * rows + 1];
	}

	public Material GetTileMaterial(int tileIndex)
	{
		if(tileIndex >= materials.Length)
		{
			Debug.LogError("Invalid tile index for GetTileMaterial: " + tileIndex);
		}
		if(materials[tileIndex] == null)
		{
			// Atlas positions are computed for ten tiles per row. Index 23 gives row 2, col 2, and
			// an offset of (0.2, -0.3).
			int row = (tileIndex - 1) / 10;
			int col = (tileIndex - 1) % 10;
			Material newMat = new Material(Shader.Find ("2DVLS/Diffuse"));
			newMat.mainTexture = tileMap;
			newMat.mainTextureOffset = new Vector2(.1f * col, (row + 1) * -.1f);
			newMat.mainTextureScale = new Vector2(1/(float)cols, 1/(float)rows);
			materials[tileIndex] = newMat;
		}
		return materials[tileIndex];
	}

	public Material GetTileMaterial(TileType type)
	{
		return (GetTileMaterial(GetTileMaterialIndex(type)));
	}

	public short GetTileMaterialIndex(TileType type)
	{
		if(type == TileType.DOOR)
			return 1;
		else if (type == TileType.EXIT)
			return 31;
		else if(type == TileType.GRASS)
			return 21;
		else if(type == TileType.WALL)
			return 11;
		else if(type == TileType.NONE)
			return 0;
		else
			return 3; //set that we have otherwise unassigned tile, to save memory;
	}
}
