/*
 * Contract for a pool of resource amounts keyed by ResourceType: reading and setting single
 * amounts through the indexer, adding or subtracting single values or whole dictionaries of
 * amounts, checking whether a set of requirements fits, and consuming amounts with a bool result.
 */
using System.Collections.Generic;
using UnityEngine;

public interface IGameResources
{
    int GetTotalResources();
    void Increase(ResourceType type, int amount);
    void Decrease(ResourceType type, int amount);
    bool Fits(Dictionary<ResourceType, int> requirements, Attackable caster = null);
    bool Fits(Dictionary<ResourceType, int> requirements, ResourceType checkResource);
    bool Consume(Dictionary<ResourceType, int> requirements);
    void Increase(Dictionary<ResourceType, int> gameResources);
    void Decrease(Dictionary<ResourceType, int> gameResources);
    int this[ResourceType key] { get; set; }
    bool Consume(ResourceType type, int amount);
}
