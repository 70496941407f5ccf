using UnityEngine;

/// <summary>
/// Singly linked list of edges chained through GraphEdge.Next, with the newest edge at Head.
/// </summary>
public class EdgeList
{
	#region Public Variables
	public GraphEdge Head;
	#endregion

	#region Private Variables
	private int size;	//Number of items in list
	#endregion

	#region Methods
	//constructor
	public EdgeList(){
		size = 0;
	}
	
	//return number of elements in list
	public int GetSize(){
		return size;
	}
	
	//Add
	//Add list added to the front of list returns
	//position where item was added
	public int Add(GraphEdge newItem){
		GraphEdge temp = newItem;
		temp.Next = Head;
		Head = temp;
		return size++;
	}
	
	//Return item at index, from this -> end
	public GraphEdge Retrieve(int position){
		GraphEdge temp = Head;
		for(int i = 0; i < position && temp != null; i++){
			temp = temp.Next;	//return NULL if out of bounds
		}
		return temp;
	}
	
	public bool Delete(){
		if(Head == null) return false;
		GraphEdge temp = Head;
		Head = temp.Next;
		size--;
		return true;
	}
	
	public bool Delete(int position){
		if(Retrieve(position) == null) return false;
		if(position == 0) Head = Head.Next;
		else Retrieve(position-1).Next = Retrieve(position+1);
		size--;
		return true;
	}

	//Return an edge leading to index. If this edge doesn't exist then return null
	public GraphEdge GetEdgeLeadingToIndex(int index)
	{
		// Returns the first match from Head, which is the most recently added edge to that index.
		for(GraphEdge edge = Head; edge != null; edge = edge.Next)
		{
			if(edge.ToIndex == index)
			{
				return edge;
			}
		}
		return null;
	}
	#endregion

}
