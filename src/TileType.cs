using UnityEngine;

/// <summary>
/// Values follow declaration order, FLOOR=0 to EXIT=5.
/// </summary>
public enum TileType{ FLOOR, WALL, DOOR, NONE, GRASS, EXIT } ;
