using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// A* search over a SparseGraph, with the straight-line distance between node positions as the
/// estimate of the cost still to go.
/// </summary>
public class AStarPlanner
{
	#region Private Variables
	private SparseGraph graph;	//graph to search
	#endregion

	#region Constructors
	//constructor
	public AStarPlanner(SparseGraph graph)
	{
		this.graph = graph;
	}
	#endregion

	#region Methods
	//Return the nodes of a cheapest path from start to goal, both included,
	//or null if goal can't be reached from start
	public List<GraphNode> FindPath(int start, int goal)
	{
		int count = graph.NumNodes;
		double[] costSoFar = new double[count];	//cheapest known cost from start
		int[] parent = new int[count];			//node before this one on that cheapest path
		bool[] closed = new bool[count];		//cheapest cost is final
		for(int i = 0; i < count; i++)
		{
			costSoFar[i] = double.PositiveInfinity;
			parent[i] = GraphNode.INVALID_NODE_INDEX;
		}

		OpenList open = new OpenList();
		costSoFar[start] = 0;
		open.Push(start, Heuristic(start, goal));

		while(open.Count > 0)
		{
			int current = open.Pop();
			// A node is pushed again each time a cheaper way to it is found; the older entries
			// come out later and are skipped here.
			if(closed[current]) continue;
			if(current == goal)
			{
				return BuildPath(parent, start, goal);
			}
			closed[current] = true;

			for(GraphEdge edge = graph.GetEdges(current).Head; edge != null; edge = edge.Next)
			{
				int next = edge.ToIndex;
				double newCost = costSoFar[current] + edge.Cost;
				if(newCost < costSoFar[next])
				{
					costSoFar[next] = newCost;
					parent[next] = current;
					open.Push(next, newCost + Heuristic(next, goal));
				}
			}
		}
		return null;
	}

	//Straight-line distance between the positions of two nodes
	private double Heuristic(int from, int to)
	{
		return Vector3.Distance(graph.GetNode(from).Position, graph.GetNode(to).Position);
	}

	//Follow the parents back from goal to start and return the nodes in order start -> goal
	private List<GraphNode> BuildPath(int[] parent, int start, int goal)
	{
		List<GraphNode> path = new List<GraphNode>();
		for(int index = goal; index != start; index = parent[index])
		{
			path.Add(graph.GetNode(index));
		}
		path.Add(graph.GetNode(start));
		path.Reverse();
		return path;
	}
	#endregion

	#region Open List
	/// <summary>
	/// Binary min-heap of node indices keyed by estimated total cost.
	/// </summary>
	private class OpenList
	{
		private List<int> nodes = new List<int>();
		private List<double> costs = new List<double>();

		public int Count
		{
			get{ return this.nodes.Count; }
		}

		public void Push(int node, double cost)
		{
			nodes.Add(node);
			costs.Add(cost);
			int child = nodes.Count - 1;
			while(child > 0)
			{
				int up = (child - 1) / 2;
				if(costs[up] <= costs[child]) break;
				Swap(up, child);
				child = up;
			}
		}

		//Remove and return the node with the lowest cost
		public int Pop()
		{
			int top = nodes[0];
			int last = nodes.Count - 1;
			nodes[0] = nodes[last];
			costs[0] = costs[last];
			nodes.RemoveAt(last);
			costs.RemoveAt(last);

			int parentPos = 0;
			while(true)
			{
				int left = parentPos * 2 + 1;
				int right = left + 1;
				int smallest = parentPos;
				if(left < nodes.Count && costs[left] < costs[smallest]) smallest = left;
				if(right < nodes.Count && costs[right] < costs[smallest]) smallest = right;
				if(smallest == parentPos) break;
				Swap(parentPos, smallest);
				parentPos = smallest;
			}
			return top;
		}

		private void Swap(int a, int b)
		{
			int node = nodes[a];
			nodes[a] = nodes[b];
			nodes[b] = node;
			double cost = costs[a];
			costs[a] = costs[b];
			costs[b] = cost;
		}
	}
	#endregion
}
