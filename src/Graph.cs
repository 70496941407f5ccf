/*
 * Keeps a list of nodes, each getting a sequential integer id when added, and that id equals its
 * index in the list. Node and Edge are private nested types used only inside the graph.
 */
using UnityEngine;
using System.Collections.Generic;

public class Graph {

    // The list of all nodes in the graph
    private List<Node> nodes;
    // Keep track of the number of nodes added so that we
    // can return their id.  Could also have just used nodes.Count.
    private int count;

    /**
     * Default constructor.
     */
    public Graph() {
        count = 0;
        nodes = new List<Node>();
    }

    /**
     * Adds a new node to this graph and returns a unique id assigned to that
     * node.
     * @param location
     *           the location of the new node
     * @return a unique id for accessing the node just added
     */
    public int AddNode(Vector3 location) {
        // The id returned is count before the increment, so the first three nodes get 0, 1 and 2,
        // matching their list indexes.
        nodes.Add(new Node(count, location));
        count++;
        return count - 1;
    }

    /**
     * <summary>A class representing a graph node.</summary>
     */
    private class Node {
        // The unique index of this node.
        private int index;

        // A list of all nodes adjacent to this node.
        private List<int> adjacent;

        public Node(int index, Vector3 position) {
            this.index = index;
        }

        public int Index { get { return index; } }

        /// <summary>
        /// Adjacent is null until something assigns it through this setter.
        /// </summary>
        public List<int> Adjacent { get { return adjacent; } set { this.adjacent = value; } }

        public void AddEdge(int dest, float cost) { }
    }

    /**
     * <summary>A class representing a connection between two nodes in the graph.</summary>
     */
    private class Edge {
        public Edge(int startIndex, int endIndex, float cost) {
            Start = startIndex;
            End = endIndex;
            Cost = cost;
        }

        // The cost of traversing this edge in the graph.
        public float Cost { get; set; }

        // The index of the node at the start of this edge.
        public int Start { get; set; }

        // The index of the node at the end of this edge.
        public int End { get; set; }
    }
}
