/*
 * Holds one player's share of the level graph: the nodes of one NodeKind, the edges whose both
 * ends are of that kind, and a state for each junction that decides which way units go.
 * BuildAllGraph must run before AddPlayer, because AddPlayer places switch objects only on
 * junctions that BuildAllGraph recorded. RotateSwitch flips a junction and turns its arrow, and
 * NextNode reads that state when it picks the next node.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class PlayerGraph
{
    public NodeKind kind;
    public List<Node> nodes = new List<Node>();
    public List<Edge> edges = new List<Edge>();
    /// <summary>
    /// One entry per junction. Up makes NextNode take the highest candidate and Down the lowest.
    /// </summary>
    internal Dictionary<Node, SwitchDirection> switchStates = new Dictionary<Node, SwitchDirection>();
    /// <summary>
    /// Switch objects created by AddPlayer, keyed by node. A node already present here is never
    /// given a second one.
    /// </summary>
    internal Dictionary<Node, Switch> switches = new Dictionary<Node, Switch>();

    public PlayerGraph(NodeKind kind)
    {
        this.kind = kind;
    }

    public void BuildAllGraph(Graph graph)
    {
        nodes = graph.nodes.Where(n => n.NodeKind == kind).ToList();
        edges = graph.edges.Where(e => e.A.NodeKind == kind && e.B.NodeKind == kind).ToList();
        switchStates.Clear();
        // A junction is a node with more than two edges, counted over all of the node's edges, not
        // only those of this kind. Every junction starts Up.
        foreach (var node in nodes.Where(n => n.edges.Count > 2))
            switchStates[node] = SwitchDirection.Up;
    }

    public void AddPlayer(PlayerClass player, bool isHuman, GameObject switchPrefab)
    {
        player.HeroGraph = this;
        // Every player gets the graph, but only the local human, and only when a prefab is given,
        // gets visible switches.
        if (!isHuman || switchPrefab == null || player != The.Players.Local)
            return;
        // The player's way along the lane (DefaultDirection is set only after the players are added).
        GraphDirection way = Graph.GetDirection(player.DefaultSpawn, player.DefaultTarget);
        foreach (var node in switchStates.Keys)
        {
            if (switches.ContainsKey(node))
                continue;
            var instance = ((GameObject)Object.Instantiate(switchPrefab, node.transform.position, Quaternion.identity)).transform;
            var sw = instance.GetComponent<Switch>() ?? instance.gameObject.AddComponent<Switch>();
            sw.node = node;
            sw.direction = way;
            sw.graphs = new List<PlayerGraph> { this };
            switches[node] = sw;
            // Shows the starting state at once.
            sw.RotateArrow(way, switchStates[node]);
        }
    }

    public void RotateSwitch(Node node, GraphDirection direction)
    {
        SwitchDirection state;
        // Nodes that are not junctions are ignored.
        if (!switchStates.TryGetValue(node, out state))
            return;
        state = state == SwitchDirection.Up ? SwitchDirection.Down : SwitchDirection.Up;
        switchStates[node] = state;
        Switch sw;
        // The arrow is turned only where a switch object exists and has not been destroyed.
        if (switches.TryGetValue(node, out sw) && sw != null)
            sw.RotateArrow(direction, state);
    }

    /// <summary>
    /// Picks the node after current and never goes back to from. Only neighbours in this graph that
    /// lie in the given direction count, and they are sorted by height. With candidates at y 2 and
    /// y 5, an Up junction gives the one at 5, while Down or a node with no state gives the one at
    /// 2. Returns null at a dead end.
    /// </summary>
    public Node NextNode(Node from, Node current, GraphDirection direction)
    {
        var candidates = current.Neighbours.Where(n => n != from && nodes.Contains(n)
            && Graph.GetDirection(current, n) == direction).OrderBy(n => n.transform.position.y).ToList();
        if (candidates.Count == 0)
            return null;
        SwitchDirection state;
        if (candidates.Count > 1 && switchStates.TryGetValue(current, out state) && state == SwitchDirection.Up)
            return candidates[candidates.Count - 1];
        return candidates[0];
    }

    /// <summary>
    /// Snaps a world position to the nearest point on this graph's edges and orients it toward the
    /// requested direction. A hit 0.3 along from its node toward Target that points the wrong way
    /// becomes 0.7 along from Target. A null result from the lookup is passed through.
    /// </summary>
    public GraphPosition GetNearestPosition(Vector3 position, GraphDirection direction)
    {
        var result = Graph.GetNearestPosition(edges, position);
        if (result != null && Graph.GetDirection(result.node, result.Target) != direction)
            result = new GraphPosition(result.edge, result.Target, 1 - result.position);
        return result;
    }
}
