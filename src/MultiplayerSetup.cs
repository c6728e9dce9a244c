/*
 * Static lobby data: the scene names offered per multiplayer kind, the scenes for a random pick,
 * localized type names and a random race pick.
 */
using System.Collections.Generic;
using System.Linq;

public static class MultiplayerSetup
{
    public static Dictionary<MultiplayerKind, string[]> ScenesSets = new Dictionary<MultiplayerKind, string[]>
    {
        { MultiplayerKind.Skirmish, new[] { "AllYouNeed", "AllYouNeedGreen", "AlternativeWays", "AppleOfDiscord", "Small", "Large" } },
        { MultiplayerKind.Deathmatch, new[] { "AllYouNeed", "AllYouNeedGreen", "AlternativeWays", "AppleOfDiscord", "Small", "Large" } },
    };

    public static string[] RandomScenes = { "AllYouNeed", "AllYouNeedGreen", "AlternativeWays", "AppleOfDiscord" };

    public static string[] MultiplayerTypeStrings
    {
        // Rebuilt on every get: one localized string per GlobalSetup.MultiplayerTypes entry, in
        // the same order.
        get { return GlobalSetup.MultiplayerTypes.Select(x => Localization.Localize(x.ToString())).ToArray(); }
    }

    public static Race GetRandomRace()
    {
        // The integer Range excludes its upper bound, so any index from 0 to Length - 1 can be
        // drawn. An empty RandomRaces array would throw.
        return GlobalSetup.RandomRaces[UnityEngine.Random.Range(0, GlobalSetup.RandomRaces.Length)];
    }
}
