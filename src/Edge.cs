/*
 * Undirected link between two graph nodes that also tracks, without duplicates, the objects placed
 * on it.
 */
using System.Collections.Generic;
using UnityEngine;

public class Edge
{
    public Node A;
    public Node B;
    internal List<IGraphObject> objects = new List<IGraphObject>();

    public Edge(Node a, Node b)
    {
        A = a;
        B = b;
    }

    public float Length
    {
        get { return Vector3.Distance(A.transform.position, B.transform.position); }
    }

    public Node Other(Node node)
    {
        // Any node other than A, including one not on this edge, yields A.
        return node == A ? B : A;
    }

    public Vector3 GetPosition(Node from, float fraction)
    {
        // Fraction 0 gives the from node and 1 the other end; Vector3.Lerp clamps values outside 0
        // to 1.
        return Vector3.Lerp(from.transform.position, Other(from).transform.position, fraction);
    }

    public void AddObject(IGraphObject graphObject)
    {
        if (!objects.Contains(graphObject))
            objects.Add(graphObject);
    }

    public void RemoveObject(IGraphObject graphObject)
    {
        objects.Remove(graphObject);
    }
}
