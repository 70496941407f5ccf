/*
 * Holds a graph node's integer index and world position. INVALID_NODE_INDEX (-1) marks a node
 * without a real index.
 */
using UnityEngine;

public class GraphNode
{
	#region Constants
	public const int INVALID_NODE_INDEX = -1;
	#endregion

	#region Private Variables
	private int index; //node's index
	private Vector3 position;	//node's position
	#endregion

	#region Constructors
	//constructor
	public GraphNode(int ind)
	{
		Index = ind;
	}
	//additional constructor
	public GraphNode(int ind, Vector3	pos)
	{
		Index = ind;
		Position = pos;
	}
	//additional constructor
	public GraphNode(Vector3 pos)
	{
		Position = pos;
		// Position-only nodes get -1, matching INVALID_NODE_INDEX. Index-only nodes keep the
		// default Vector3.zero position.
		Index = -1;
	}
	#endregion

	#region Getters and Setters
	public int Index
	{
		get{ return this.index; }
		set{ this.index = value; }
	}
	
	public Vector3 Position
	{
		get{ return this.position; }
		set{ this.position = value; }
	}
	#endregion
}
