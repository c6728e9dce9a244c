/*
 * A collectable pile of resources on the graph. Collect hands it to gameLogic.CollectResource.
 * CollectResource applies it once: it adds the resources to the player, counts any gold into
 * CollectedGold and destroys the object.
 */
using UnityEngine;

public class DroppedResource : AbstractDroppedResource
{
    internal GameResources resources;

    public void ManualStart(GameResources droppedResources, GraphPosition position, ResourceType type)
    {
        resources = droppedResources;
        graphPosition = position;
    }

    public override void Collect(PlayerClass player)
    {
        if (collected)
            return;
        The.gameLogic.CollectResource(player, this, resources);
    }

    public void CollectResource(PlayerClass player, GameResources collectedResources)
    {
        if (collected)
            return;
        // Setting collected before anything else makes repeated calls no-ops.
        collected = true;
        player.Increase(collectedResources);
        int gold;
        if (collectedResources.TryGetValue(ResourceType.Gold, out gold))
            player.gameInfo.CollectedGold += gold;
        Destroy(gameObject);
    }
}
