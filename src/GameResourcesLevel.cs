/*
 * Holds a level-dependent lfloat for each resource, and MakeLevel asks each entry for its value at
 * a given level. Resources passed as null are never added, so MakeLevel leaves them out as well.
 */
using System.Collections.Generic;

public class GameResourcesLevel : Dictionary<ResourceType, lfloat>
{
	public GameResourcesLevel(lfloat wood = null, lfloat crystal = null, lfloat gold = null)
	{
		if (wood != null)
			Add(ResourceType.Wood, wood);
		if (crystal != null)
			Add(ResourceType.Crystal, crystal);
		if (gold != null)
			Add(ResourceType.Gold, gold);
	}

	public ResourceSpeed MakeLevel(int level)
	{
		var result = new ResourceSpeed();
		foreach (var pair in this)
		{
			result[pair.Key] = pair.Value.GetValue(level);
		}
		return result;
	}
}
