using UnityEngine;

/// <summary>
/// Values follow declaration order, FLOOR=0 to GRASS=4.
/// </summary>
public enum TileType{ FLOOR, WALL, DOOR, NONE, GRASS, EXIT } ;
