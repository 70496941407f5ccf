/*
 * The constructor takes an EdgeList but neither stores nor walks it.
 */
using UnityEngine;

public class EdgeListIterator
{
	public EdgeListIterator(EdgeList list)
	{
	}
}
