/*
 * A place on the graph: an edge, the node it is measured from, and a fraction along it, with 0 at
 * that node and 1 at the far end. Without an edge it stands just at the node.
 */
using UnityEngine;

public class GraphPosition
{
    public Edge edge;
    public Node node;
    public float position;

    public GraphPosition(Edge edge, Node node, float position)
    {
        this.edge = edge;
        this.node = node;
        this.position = position;
    }

    public GraphPosition(Node node) : this(node.GetAnyEdge(), node, 0)
    {
    }

    public Node Target
    {
        get { return edge != null ? edge.Other(node) : node; }
    }

    public Vector3 GetGraphPosition()
    {
        return edge != null ? edge.GetPosition(node, position) : node.transform.position;
    }
}
