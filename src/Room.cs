/*
 * Holds one room template's type, id, source document index and size, plus its tile grids keyed by
 * facing. MapFileReader fills the north grid, and GenerateTileMap derives and caches the rotated
 * or mirrored grids for the other facings.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class Room
{
	public enum RoomType
	{
		KITCHEN,
		DINING_ROOM,
		LIVING_ROOM,
		BEDROOM,
		BATHROOM,
		CLOSET,
		STUDY,
		SERVANTS,
		TREASURE,
		COURTYARD,
		OTHER,
		WINE,
		CRYPT,
		HALL,
		LARDER,
		EVIL
	}
	
	/// <summary>
	/// Grids are indexed [col,row]. The E and W grids are sized [Rows,Cols] because the room is
	/// turned a quarter.
	/// </summary>
	public Dictionary<Direction, short[,]> TileMaps;
	public RoomType Type { get; set; }
	public int RoomId { get; set; }
	//Useful to have this order in something, because we're using one "room to rule them all", and splitting the xml between many files.
	public int XmlDocumentIndex { get; set; }
	public int Cols { get; set; }
	public int Rows { get; set; }
	public bool HasTilesLoaded { get; set; }
	
	public Room(int roomId, int cols, int rows, RoomType type)
	{
		TileMaps = new Dictionary<Direction, short[,]>();
		this.RoomId = roomId;
		this.Cols = cols;
		this.Rows = rows;
		this.Type = type;
		HasTilesLoaded = false;
	}

	public Room()
	{
		TileMaps = new Dictionary<Direction, short[,]>();
		HasTilesLoaded = false;
	}

	public void GenerateTileMap(Direction roomFacing)
	{
		// The north grid is never generated here, and it must already be present before any other
		// facing is asked for. A facing that is already cached is not rebuilt.
		if(roomFacing == Direction.N)
			return;
		short[,] map;
		if(TileMaps.ContainsKey(roomFacing))
			return;
		if(roomFacing == Direction.E)
		{
			map = new short[Rows, Cols];
			for(int col = 0; col < Cols; col++)
			{
				for(int row = 0; row < Rows; row++)
				{
					// With Cols 3 and Rows 2, north cell [0,0] goes to E[1,0], W[0,2] and S[2,1].
					map[Rows-row-1,col] = TileMaps[Direction.N][col,row];
				}
			}
		}
		else if(roomFacing == Direction.W)
		{
			map = new short[Rows, Cols];
			for(int col = 0; col < Cols; col++)
			{
				for(int row = 0; row < Rows; row++)
				{
					map[row,Cols-col-1] = TileMaps[Direction.N][col,row];
				}
			}
		}
		else
		{
			map = new short[Cols, Rows];
			for(int col = 0; col < Cols; col++)
			{
				for(int row = 0; row < Rows; row++)
				{
					map[Cols-col-1, Rows-row-1] = TileMaps[Direction.N][col,row];
				}
			}
		}
		TileMaps.Add (roomFacing, map);
	}
}
