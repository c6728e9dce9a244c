/*
 * Moves an object along the graph edge by edge. Move walks a distance in a direction and lets
 * objects on the current edge block it. At each node it asks the owner's hero graph, or the shared
 * graph, which node comes next. Update makes a follower close the x gap to its leader down to
 * followDistance, at no more than its speed. Detach takes it off the graph and SetGraphPosition
 * puts it back.
 */
using UnityEngine;

public class GraphTraveler : MonoBehaviour
{
    internal Monster monster;
    internal GraphPosition graphPosition;
    internal float offset;
    internal float speed = 1;
    internal GraphTraveler leader;
    internal float followDistance;
    internal bool detached;

    public void SetSpeed(float newSpeed)
    {
        speed = newSpeed;
    }

    public void SetGraphPosition(GraphPosition position)
    {
        graphPosition = position;
        detached = false;
        if (position != null)
            transform.position = position.GetGraphPosition();
    }

    public void Detach()
    {
        detached = true;
        graphPosition = null;
    }

    public void Follow(GraphTraveler target, float distance)
    {
        leader = target;
        followDistance = distance;
    }

    public void Unfollow()
    {
        leader = null;
    }

    PlayerGraph WalkGraph
    {
        get
        {
            var owner = monster != null && monster.attackable != null ? monster.attackable.player : null;
            // A unit whose owner has a hero graph walks that graph; everything else walks
            // The.Graph.
            return owner != null && owner.HeroGraph != null ? owner.HeroGraph : The.Graph;
        }
    }

    public bool Move(GraphDirection direction, float distance)
    {
        if (detached || graphPosition == null || graphPosition.edge == null)
            return false;
        // When heading the other way, the position is flipped to count from the far node: 0.3 from
        // A toward B becomes 0.7 from B.
        if (Graph.GetDirection(graphPosition.node, graphPosition.Target) != direction)
            graphPosition = new GraphPosition(graphPosition.edge, graphPosition.Target, 1 - graphPosition.position);
        // The object list is copied first, so changes to edge.objects during OnWalked don't
        // disturb the loop; a single block stops the whole move.
        foreach (var graphObject in graphPosition.edge.objects.ToArray())
            if (graphObject.OnWalked(this) == WalkResult.Blocked)
                return false;
        // The minimum length keeps a zero-length edge from dividing by zero.
        float length = Mathf.Max(0.0001f, graphPosition.edge.Length);
        float fraction = graphPosition.position + distance / length;
        // Leftover distance carries across nodes. On an edge of length 4 at 0.5, moving 3 gives
        // 1.25. The extra 0.25 is 1 unit, which on a next edge of length 2 becomes 0.5.
        while (fraction >= 1)
        {
            Node arrived = graphPosition.Target;
            Node next = WalkGraph != null ? WalkGraph.NextNode(graphPosition.node, arrived, direction) : null;
            if (next == null)
            {
                // With no next node, the traveler stops at the end of the edge and Move still
                // returns true.
                fraction = 1;
                break;
            }
            fraction = (fraction - 1) * length;
            graphPosition = new GraphPosition(arrived.GetEdge(next), arrived, 0);
            length = Mathf.Max(0.0001f, graphPosition.edge.Length);
            fraction /= length;
        }
        graphPosition.position = fraction;
        transform.position = graphPosition.GetGraphPosition();
        return true;
    }

    void Update()
    {
        if (leader == null || graphPosition == null || detached)
            return;
        float gap = leader.transform.position.x - transform.position.x;
        if (Mathf.Abs(gap) > followDistance)
            Move(gap > 0 ? GraphDirection.Right : GraphDirection.Left, Mathf.Min(Mathf.Abs(gap) - followDistance, speed * Time.deltaTime));
    }
}
