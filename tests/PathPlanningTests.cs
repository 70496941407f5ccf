using System.Collections.Generic;
using UnityEngine;
using Xunit;

/// <summary>The hallway planner the house and dungeon builders rest on, and their tile lookups.</summary>
[Collection("engine")]
public class PathPlanningTests
{
    /// <summary>A 5 x 5 grid joined both ways, as the builders join it, without the cells in blocked.</summary>
    static SparseGraph Grid(HashSet<(int, int)> blocked)
    {
        // Every node is added, blocked or not, so that node (x, y) has index x * 5 + y; for
        // example (4, 0) is 20, the goal the tests use.
        SparseGraph graph = new SparseGraph();
        for (int x = 0; x < 5; x++)
            for (int y = 0; y < 5; y++)
                graph.AddNode(new Vector3(x, 0, y));
        for (int x = 0; x < 5; x++)
            for (int y = 0; y < 5; y++)
            {
                // A blocked cell gets no edges, and its open neighbours also check it, so it can
                // never be reached.
                if (blocked.Contains((x, y))) continue;
                if (x + 1 < 5 && !blocked.Contains((x + 1, y))) { graph.AddEdge(x * 5 + y, (x + 1) * 5 + y, 1); graph.AddEdge((x + 1) * 5 + y, x * 5 + y, 1); }
                if (y + 1 < 5 && !blocked.Contains((x, y + 1))) { graph.AddEdge(x * 5 + y, x * 5 + y + 1, 1); graph.AddEdge(x * 5 + y + 1, x * 5 + y, 1); }
            }
        return graph;
    }

    [Fact]
    public void PathGoesAroundAWallFromStartToGoal()
    {
        // The wall blocks x = 2 for y 0 to 3 and leaves only (2, 4) open. The shortest route from
        // (0, 0) to (4, 0) is therefore 6 steps up to (2, 4) and 6 steps down, which is 12 steps
        // and 13 nodes, start and goal included.
        SparseGraph graph = Grid(new HashSet<(int, int)> { (2, 0), (2, 1), (2, 2), (2, 3) });
        List<GraphNode> path = new AStarPlanner(graph).FindPath(0, 4 * 5);
        Assert.Equal(new Vector3(0, 0, 0), path[0].Position);
        Assert.Equal(new Vector3(4, 0, 0), path[path.Count - 1].Position);
        Assert.Equal(13, path.Count);
        Assert.Contains(path, n => n.Position == new Vector3(2, 0, 4));
    }

    [Fact]
    public void NoPathGivesNull()
    {
        // With (2, 4) also blocked, the two halves of the grid have no edge between them, and
        // FindPath must return null, not an empty list.
        SparseGraph graph = Grid(new HashSet<(int, int)> { (2, 0), (2, 1), (2, 2), (2, 3), (2, 4) });
        Assert.Null(new AStarPlanner(graph).FindPath(0, 4 * 5));
    }

    [Fact]
    public void AnEdgeListDeletesItsFrontEdgeAndTheEdgeAtAnIndex()
    {
        EdgeList list = new EdgeList();
        list.Add(new GraphEdge(0, 1, 1));
        // Delete with no index removes the front edge and returns true; a list of one is then left
        // with no head and a size of 0.
        Assert.True(list.Delete());
        Assert.Null(list.Head);
        Assert.Equal(0, list.GetSize());
        for (int to = 1; to <= 3; to++) list.Add(new GraphEdge(0, to, 1));
        // Edges are added at the back, so removing index 0 from the edges to 1, 2 and 3 leaves the
        // edge to 2 at the front; then index 1, the edge to 3, goes, leaving one edge with no
        // Next.
        Assert.True(list.Delete(0));
        Assert.Equal(2, list.Head.ToIndex);
        Assert.True(list.Delete(1));
        Assert.Null(list.Head.Next);
        Assert.Equal(1, list.GetSize());
    }

    [Fact]
    public void TileLookupsReachTheLastAtlasColumnAndTheLastPrefabSlot()
    {
        GameObject go = new GameObject("tiles");
        TileMaterialManager materials = go.AddComponent<TileMaterialManager>();
        // The expected offsets fit ten atlas columns of width 0.1 counted from tile 1: tile 10
        // falls in the last column at 0.9, and tile 23 wraps round to 0.2.
        materials.tileMap = new Texture2D(640, 640);
        materials.mapFileReader = go.AddComponent<MapFileReader>();
        TileInstantiator instantiator = go.AddComponent<TileInstantiator>();
        instantiator.prefabs = new[] { new GameObject("a"), new GameObject("b") };
        // A frame runs before the lookups, so both components have started when they are used.
        Engine.Frame(0.016f);
        Assert.Equal(0.9f, materials.GetTileMaterial(10).mainTextureOffset.x, 4);
        Assert.Equal(0.2f, materials.GetTileMaterial(23).mainTextureOffset.x, 4);
        // Slot 1 is the last of the two prefabs; the clone takes the prefab's name with "(Clone)"
        // added.
        GameObject tile = instantiator.InstantiateTile(1, Vector3.zero, Quaternion.identity);
        Assert.Equal("b(Clone)", tile.name);
        foreach (GameObject o in new[] { go, tile, instantiator.prefabs[0], instantiator.prefabs[1] }) Object.DestroyImmediate(o);
    }

    static GameObject LevelBase(string name)
    {
        // The builders look up the Floor and Tiles children of the level base by name, so both
        // must exist.
        GameObject levelBase = new GameObject(name);
        new GameObject("Floor").transform.parent = levelBase.transform;
        new GameObject("Tiles").transform.parent = levelBase.transform;
        return levelBase;
    }

    [Fact]
    public void ThePrototypeFloorsLieUnderTilesOfMoreColumnsThanRows()
    {
        GameObject wall = new GameObject("wall"), door = new GameObject("door"), none = new GameObject("null"), grass = new GameObject("grass");
        Dungeon dungeon = new GameObject("Dungeon").AddComponent<Dungeon>();
        dungeon.wallPrefab = wall; dungeon.doorPrefab = door; dungeon.nullPrefab = none;
        dungeon.levelBasePrefab = LevelBase("DungeonBase");
        // More columns than rows makes any swap of the two axes visible. The floor is expected to
        // be centred on the tiles and scaled to cover them: for the dungeon, ((60 - 1) / 2, 0, (40
        // - 1) / 2) = (29.5, 0, 19.5) with scale (60, 0.5, 40).
        dungeon.rows = 40; dungeon.cols = 60;
        HouseFrame frame = new GameObject("HouseFrame").AddComponent<HouseFrame>();
        frame.wallPrefab = wall; frame.doorPrefab = door; frame.nullPrefab = none; frame.grassPrefab = grass;
        frame.levelBasePrefab = LevelBase("FrameBase");
        frame.rows = 60; frame.cols = 100;
        Engine.Frame(0.016f);
        Transform dungeonFloor = GameObject.Find("DungeonBase(Clone)").transform.FindChild("Floor");
        Assert.Equal(new Vector3(29.5f, 0f, 19.5f), dungeonFloor.position);
        Assert.Equal(new Vector3(60f, 0.5f, 40f), dungeonFloor.localScale);
        Transform frameFloor = GameObject.Find("FrameBase(Clone)").transform.FindChild("Floor");
        Assert.Equal(new Vector3(49.5f, 0f, 29.5f), frameFloor.position);
        Assert.Equal(new Vector3(100f, 0.5f, 60f), frameFloor.localScale);
        // The clones the builders made and the two template bases are destroyed by name, since the
        // test holds no reference to the clones.
        foreach (string name in new[] { "DungeonBase(Clone)", "FrameBase(Clone)", "DungeonBase", "FrameBase" }) Object.DestroyImmediate(GameObject.Find(name));
        foreach (GameObject o in new[] { dungeon.gameObject, frame.gameObject, wall, door, none, grass }) Object.DestroyImmediate(o);
    }
}
