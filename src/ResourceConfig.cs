/*
 * Serializable wood and crystal amounts. Resources builds a new dictionary on every read, so
 * editing that dictionary changes nothing here.
 */
using System.Collections.Generic;

[System.Serializable]
public class ResourceConfig
{
	public int Wood;
	public int Crystals;

	public Dictionary<ResourceType, int> Resources
	{
		get
		{
			return new Dictionary<ResourceType, int> { { ResourceType.Wood, Wood }, { ResourceType.Crystal, Crystals } };
		}
	}
}
