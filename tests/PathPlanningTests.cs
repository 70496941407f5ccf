using System.Collections.Generic;
using UnityEngine;
using Xunit;

/// <summary>The hallway planner the house and dungeon builders rest on.</summary>
public class PathPlanningTests
{
    /// <summary>A 5 x 5 grid joined both ways, as the builders join it, without the cells in blocked.</summary>
    static SparseGraph Grid(HashSet<(int, int)> blocked)
    {
        SparseGraph graph = new SparseGraph();
        for (int x = 0; x < 5; x++)
            for (int y = 0; y < 5; y++)
                graph.AddNode(new Vector3(x, 0, y));
        for (int x = 0; x < 5; x++)
            for (int y = 0; y < 5; y++)
            {
                if (blocked.Contains((x, y))) continue;
                if (x + 1 < 5 && !blocked.Contains((x + 1, y))) { graph.AddEdge(x * 5 + y, (x + 1) * 5 + y, 1); graph.AddEdge((x + 1) * 5 + y, x * 5 + y, 1); }
                if (y + 1 < 5 && !blocked.Contains((x, y + 1))) { graph.AddEdge(x * 5 + y, x * 5 + y + 1, 1); graph.AddEdge(x * 5 + y + 1, x * 5 + y, 1); }
            }
        return graph;
    }

    [Fact]
    public void PathGoesAroundAWallFromStartToGoal()
    {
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
        SparseGraph graph = Grid(new HashSet<(int, int)> { (2, 0), (2, 1), (2, 2), (2, 3), (2, 4) });
        Assert.Null(new AStarPlanner(graph).FindPath(0, 4 * 5));
    }
}
