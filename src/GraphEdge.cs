using UnityEngine;

/// <summary>
/// Directed weighted edge that also serves as a node of EdgeList through Next.
/// </summary>
public class GraphEdge
{
	#region Private Variables

	//Next edge in the graph
	private GraphEdge next;

	//edge's cost
	private double cost;
	
	//Graph node this edge connects to
	private int toIndex;
	
	//The graph node this edge leads from
	private int fromIndex;

	#endregion

	#region Constructors
	//constructor
	public GraphEdge(int fromIndex, int toIndex, double cost)
	{
		FromIndex = fromIndex;
		ToIndex = toIndex;
		Cost = cost;
	}
	
	//additional constructor
	public GraphEdge(double cost)
	{
		FromIndex = -1;
		ToIndex = -1;
		Cost = cost;
	}
	#endregion
	
	#region Getters and Setters
	
	public int FromIndex
	{
		get{ return this.fromIndex; }
		set{ this.fromIndex = value; }
	}
	public int ToIndex
	{
		get{ return this.toIndex; }
		set{ this.toIndex = value; }
	}
	
	public double Cost
	{
		get{ return this.cost; }
		set{ this.cost = value; }
	}

	/// <summary>
	/// Set by EdgeList.Add when this edge is pushed onto a list.
	/// </summary>
	public GraphEdge Next
	{
		get{ return this.next; }
		set{ this.next = value; }
	}
	#endregion
}
