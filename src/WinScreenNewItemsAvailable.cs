using System.Collections.Generic;
using UnityEngine;

public class WinScreenNewItemsAvailable : IngamePopup
{
    public enum EventType
    {
        LevelCompleted,
        HeroLevelUp
    }

    public UILabel headerLabel;

    internal EventType eventType;
    internal List<BuildingKind> buildingList;
    internal List<SpellKind> spellList;
    internal List<MonsterKind> unitList;

    public void SetType(EventType type)
    {
        eventType = type;
        headerLabel.text = Localization.Localize("NewItemsAvailable" + type);
    }
}
