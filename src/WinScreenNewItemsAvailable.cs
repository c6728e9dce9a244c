using System.Collections.Generic;

public class WinScreenNewItemsAvailable : IngamePopup
{
    public enum EventType
    {
        LevelCompleted,
        HeroLevelUp
    }

    public UILabel headerLabel;

    internal List<BuildingKind> buildingList;
    internal List<SpellKind> spellList;
    internal List<MonsterKind> unitList;

    public void SetType(EventType type)
    {
        headerLabel.text = Localization.Localize("NewItemsAvailable" + type);
    }
}
