/*
 * Base for pickups on the map: each frame until collected, a living local hero within
 * CollectDistance, measured in x and y only, triggers Collect.
 */
using UnityEngine;

public abstract class AbstractDroppedResource : MonoBehaviour
{
    internal const float CollectDistance = 1.5f;
    internal GraphPosition graphPosition;
    internal bool collected;

    public abstract void Collect(PlayerClass player);

    protected virtual void Update()
    {
        if (collected || The.Players == null || The.Players.Local == null)
            return;
        Monster hero = The.Players.Local.Hero;
        if (Monster.IsAlive(hero) && Vector2.Distance(hero.transform.position, transform.position) <= CollectDistance)
            Collect(The.Players.Local);
    }
}
