/*
 * Static tables giving a float value per monster kind for units listed as anti-air or support,
 * filled once by the static constructor. Kinds not listed have no entry, so lookups must check
 * presence first.
 */
using UnityEngine;
using System.Collections.Generic;

public static class TacticSetup
{
    public static Dictionary<MonsterKind, float> AntiAirUnits;

    public static Dictionary<MonsterKind, float> SupportUnits;

    static TacticSetup()
    {
        AntiAirUnits = new Dictionary<MonsterKind, float>
        {
            { MonsterKind.RevoGirl, 150 },
            { MonsterKind.SteamoCopter, 750 },
            { MonsterKind.Airship, 3000 },

            { MonsterKind.ElfArcher, 150 },
            { MonsterKind.Eagle, 750 },
            { MonsterKind.Dragon, 2500 },
        };

        SupportUnits = new Dictionary<MonsterKind, float>
        {
            { MonsterKind.Cannon, 4500 },
            { MonsterKind.Druid, 3000 }
        };
    }
}
