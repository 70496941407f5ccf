// The prototype level builders' scenes: Dungeon and HouseFrame each build their level from their own code.
using UnityEngine;

static partial class Scenes
{
    static GameObject TilePrefab(string name)
    {
        return Engine.MakeAsset(name, go => Add<BoxCollider>(go));
    }

    /// <summary>The level base: a floor plane the builders size, and a parent for the tiles.</summary>
    static GameObject LevelBasePrefab()
    {
        return Engine.MakeAsset("LevelBase", go =>
        {
            Obj("Floor", null, go);
            Obj("Tiles", null, go);
        });
    }

    static void Dungeon()
    {
        Add<Dungeon>(Obj("Dungeon"), d =>
        {
            d.wallPrefab = TilePrefab("wall");
            d.doorPrefab = TilePrefab("door");
            d.nullPrefab = TilePrefab("null");
            d.levelBasePrefab = LevelBasePrefab();
        });
    }

    static void HouseFrame()
    {
        Add<HouseFrame>(Obj("HouseFrame"), h =>
        {
            h.wallPrefab = TilePrefab("wall");
            h.doorPrefab = TilePrefab("door");
            h.nullPrefab = TilePrefab("null");
            h.grassPrefab = TilePrefab("grass");
            h.levelBasePrefab = LevelBasePrefab();
        });
    }
}
