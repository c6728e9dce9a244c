/*
 * A dictionary from resource to amount whose indexer reads 0 for any missing resource, so readers
 * need no key check. The constructors store only nonzero amounts and round per-resource speeds to
 * whole numbers. ToString lists only nonzero amounts.
 */
using System.Collections.Generic;
using System.Linq;

public class GameResources : Dictionary<ResourceType, int>
{
	public GameResources()
	{
	}

	public GameResources(int wood = 0, int crystal = 0, int food = 0, int gold = 0)
	{
		Set(ResourceType.Wood, wood);
		Set(ResourceType.Crystal, crystal);
		// The food argument is stored under ResourceType.Energy.
		Set(ResourceType.Energy, food);
		Set(ResourceType.Gold, gold);
	}

	public GameResources(IDictionary<ResourceType, int> other)
		: base(other)
	{
	}

	public GameResources(ResourceSpeed speed)
	{
		foreach (var pair in speed)
		{
			Set(pair.Key, UnityEngine.Mathf.RoundToInt(pair.Value));
		}
	}

	public new int this[ResourceType key]
	{
		get
		{
			int value;
			return TryGetValue(key, out value) ? value : 0;
		}
		set
		{
			// Unlike Set, the indexer stores zero values too.
			base[key] = value;
		}
	}

	void Set(ResourceType key, int value)
	{
		if (value != 0)
		{
			base[key] = value;
		}
	}

	public override string ToString()
	{
		return string.Join(" ", this.Where(pair => pair.Value != 0).Select(pair => "[" + pair.Key.ToString().ToLower() + "] " + pair.Value).ToArray());
	}

	public GameResources Clone()
	{
		return new GameResources(this);
	}
}
