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

    public void Move(GraphDirection direction, float distance)
    {
        throw new System.NotImplementedException();
    }
}
