/*
 * A vertex of the level's movement graph. It keeps its links, the edges it belongs to and an Id
 * that lets peers name the same node, and Find maps an Id back to a node.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class Node : MonoBehaviour
{
    public NodeKind NodeKind;
    public List<Node> Links = new List<Node>();
    int id = -1;
    internal List<Edge> edges = new List<Edge>();

    public Edge GetAnyEdge()
    {
        return edges.FirstOrDefault();
    }

    public Edge GetEdge(Node other)
    {
        return edges.FirstOrDefault(e => e.Other(this) == other);
    }

    public IEnumerable<Node> Neighbours
    {
        get { return edges.Select(e => e.Other(this)); }
    }

    /// <summary>The same on every peer: set by SyncronizeId, else the node's place in the level's graph.</summary>
    internal int Id
    {
        // Before SyncronizeId this is the node's current index in The.AllGraph.nodes, or -1 if the
        // node is not listed. After it, the stored index stays fixed even if the list changes.
        get { return id >= 0 ? id : The.AllGraph.nodes.IndexOf(this); }
    }

    public void SyncronizeId()
    {
        id = The.AllGraph.nodes.IndexOf(this);
    }

    public static Node Find(int id)
    {
        var nodes = The.AllGraph.nodes;
        // Returns the node whose Id matches first. Failing that, it returns the node at that list
        // position, or null when out of range.
        return nodes.FirstOrDefault(n => n.Id == id) ?? (id >= 0 && id < nodes.Count ? nodes[id] : null);
    }
}
