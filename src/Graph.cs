/*
 * Holds the level's path graph. BuildGraph collects every Node in the scene, sorts them, and turns
 * each node's Links into undirected edges, one per pair. Left and Right pick the extreme nodes by
 * x. GetDirection tells which way one node lies from another along x. GetNearestPosition projects
 * a point onto every edge and returns the closest spot as a GraphPosition.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class Graph
{
    public List<Node> nodes = new List<Node>();
    public List<Edge> edges = new List<Edge>();

    public Node Left
    {
        get { return nodes.OrderBy(n => n.transform.position.x).FirstOrDefault(); }
    }

    public Node Right
    {
        get { return nodes.OrderByDescending(n => n.transform.position.x).FirstOrDefault(); }
    }

    public void BuildGraph()
    {
        // Sorting by x, y, z, then name gives the same node order whatever order FindObjectsOfType
        // returns them in.
        nodes = Object.FindObjectsOfType(typeof(Node)).Cast<Node>()
            .OrderBy(n => n.transform.position.x).ThenBy(n => n.transform.position.y).ThenBy(n => n.transform.position.z).ThenBy(n => n.name)
            .ToList();
        edges = new List<Edge>();
        // Every node's edges are cleared first, so rebuilding does not add duplicates.
        foreach (var node in nodes)
            node.edges.Clear();
        foreach (var node in nodes)
        {
            foreach (var link in node.Links)
            {
                // Skips missing links, self links and pairs already joined from the other side: if
                // A links B and B links A, only one edge is made.
                if (link == null || link == node || node.GetEdge(link) != null)
                    continue;
                var edge = new Edge(node, link);
                edges.Add(edge);
                node.edges.Add(edge);
                link.edges.Add(edge);
            }
        }
    }

    public static GraphDirection GetDirection(Node from, Node to)
    {
        // Equal x counts as Right.
        return to.transform.position.x < from.transform.position.x ? GraphDirection.Left : GraphDirection.Right;
    }

    public static GraphPosition GetNearestPosition(IEnumerable<Edge> edges, Vector3 position)
    {
        GraphPosition best = null;
        float bestDistance = float.MaxValue;
        foreach (var edge in edges)
        {
            Vector3 a = edge.A.transform.position;
            Vector3 ab = edge.B.transform.position - a;
            // This is the projection's fraction along A to B, clamped to 0..1: with A at 0 and B
            // at 10, a point at 4 gives 0.4 and a point at 12 gives 1. A zero-length edge uses 0.
            float fraction = ab.sqrMagnitude > 0 ? Mathf.Clamp01(Vector3.Dot(position - a, ab) / ab.sqrMagnitude) : 0;
            float distance = Vector3.Distance(position, a + ab * fraction);
            if (distance < bestDistance)
            {
                bestDistance = distance;
                best = new GraphPosition(edge, edge.A, fraction);
            }
        }
        // Null when edges is empty.
        return best;
    }
}
