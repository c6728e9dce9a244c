/*
 * A map of speeds per resource type whose Clone copies every pair into a new map.
 */
using System.Collections.Generic;

public class ResourceSpeed : Dictionary<ResourceType, float>
{
	public ResourceSpeed Clone()
	{
		var result = new ResourceSpeed();
		foreach (var pair in this)
			result.Add(pair.Key, pair.Value);
		return result;
	}
}
