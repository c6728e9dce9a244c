using System.Collections.Generic;
using System.Linq;

/// <summary>
/// Tells, after a won level or a hero level-up, which buildings, spells and units are now available, by name.
/// </summary>
public class WinScreenNewItemsAvailable : IngamePopup
{
    public enum EventType
    {
        LevelCompleted,
        HeroLevelUp
    }

    public UILabel headerLabel;
    public UILabel itemsLabel;

    internal List<BuildingKind> buildingList;
    internal List<SpellKind> spellList;
    internal List<MonsterKind> unitList;

    public void SetType(EventType type)
    {
        headerLabel.text = Localization.Localize("NewItemsAvailable" + type);
    }

    protected override void ManualStart()
    {
        itemsLabel.text = string.Join("\n", Names(buildingList).Concat(Names(spellList)).Concat(Names(unitList)).ToArray());
    }

    static IEnumerable<string> Names<T>(List<T> kinds)
    {
        return kinds == null ? Enumerable.Empty<string>() : kinds.Select(kind => Localization.Localize(kind.ToString()));
    }
}
