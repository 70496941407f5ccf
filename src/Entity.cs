/*
 * Holds the placement data for one named object: a position inside a room, flip and rotate flags,
 * and whether to use a global location. The constructor sets only these six values; Position,
 * Rotation, ScaleVector, Width and Height keep their defaults until assigned.
 */
using UnityEngine;

public class Entity {
    public Entity(string name, Vector2 positionInRoom, bool flipHorizontal, bool flipVertical, bool rotate, bool useGlobalLoc) {
        Name = name;
        PositionInRoom = positionInRoom;
        FlipHorizontal = flipHorizontal;
        FlipVertical = flipVertical;
        Rotate = rotate;
        UseGlobalLocation = useGlobalLoc;
    }

    public string Name { get; set; }
    public Vector2 PositionInRoom { get; set; }
    public Vector3 Position { get; set; }
    public Quaternion Rotation { get; set; }
    public Vector3 ScaleVector { get; set; }
    public float Width { get; set; }
    public float Height { get; set; }
    public bool FlipHorizontal { get; set; }
    public bool FlipVertical { get; set; }
    public bool Rotate { get; set; }
    public bool UseGlobalLocation { get; set; }



}
