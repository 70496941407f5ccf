using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Directed weighted graph kept as one EdgeList of outgoing edges per node. Nodes are numbered
/// from 0 in the order they are added. AddEdge adds one direction only, so a two-way link takes
/// two calls.
/// </summary>
public class SparseGraph
{
	#region Private Variables
	private List<GraphNode> nodes;	//nodes, by index
	private List<EdgeList> edges;	//outgoing edges of each node, by the index of the node they leave
	#endregion

	#region Constructors
	//constructor
	public SparseGraph()
	{
		nodes = new List<GraphNode>();
		edges = new List<EdgeList>();
	}
	#endregion

	#region Getters and Setters
	public int NumNodes
	{
		get{ return this.nodes.Count; }
	}
	#endregion

	#region Methods
	//Add a node at position and return its index
	public int AddNode(Vector3 position)
	{
		int index = nodes.Count;
		nodes.Add(new GraphNode(index, position));
		edges.Add(new EdgeList());
		return index;
	}

	//Add an edge leading from -> to. If that edge is already there only its cost is changed.
	public void AddEdge(int from, int to, double cost)
	{
		GraphEdge edge = edges[from].GetEdgeLeadingToIndex(to);
		if(edge != null)
		{
			edge.Cost = cost;
		}
		else
		{
			edges[from].Add(new GraphEdge(from, to, cost));
		}
	}

	//Return the node at index
	public GraphNode GetNode(int index)
	{
		return nodes[index];
	}

	//Return the edges leading from the node at index. Walk them from Head through GraphEdge.Next.
	public EdgeList GetEdges(int index)
	{
		return edges[index];
	}
	#endregion
}
