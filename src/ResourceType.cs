/// <summary>
/// Resource kinds, used as keys in the resource amount dictionaries of IGameResources.
/// </summary>
public enum ResourceType
{
	Wood,
	Crystal,
	Energy,
	Gold,
    Ruby,
    Life,
	Star,
	PremiumAccount,
	Gift,
	Mana,
	Ammo,
}
