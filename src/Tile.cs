using UnityEngine;

//TileMaterialManager holds the list of materials corresponding to tile types; this allows us to do single 3D planes for most of the levels.
public class Tile 
{
	public TileType type;
	public short imageId;
	public short roomId;
	public Direction orientation;
	public Vector2 location;
	public bool isPermanent;
	public bool isInRoom;
	
	/// <summary>
	/// A new tile is empty (NONE), outside any room, with roomId -1 and facing N. location keeps
	/// (col, row).
	/// </summary>
	public Tile (int col, int row)
	{
		this.type = TileType.NONE;
		this.imageId = 0;
		this.orientation = Direction.N;
		this.location = new Vector3(col, row);
		this.roomId = -1;
		this.isPermanent = false;
		this.isInRoom = false;
	}
}
