/*
 * A spell that adds one unit of a given kind for its owner and costs that unit's buy price at the
 * owner's upgrade level.
 */
using UnityEngine;

public class UnitBuildSpell : Spell
{
    internal MonsterKind monsterKind;
    internal MonsterLevelConfig monsterConfig;

    public static UnitBuildSpell Create(MonsterKind kind, PlayerClass owner, SpellContainer spellContainer)
    {
        // Each spell lives on its own new GameObject, named after the kind.
        var spell = new GameObject("UnitBuild" + kind).AddComponent<UnitBuildSpell>();
        spell.monsterKind = kind;
        spell.container = spellContainer;
        spell.player = owner;
        // The level config is read here, at the owner's upgrade level at creation, and both
        // CastCost and the cooldown come from it.
        spell.monsterConfig = MonstersSetup.GetMonsterLevelConfig(kind, owner.GetMonsterUpgradeLevel(kind));
        // Cast by a press of its button or key; once a unit is out, the next takes the unit's build cooldown.
        spell.config = new SpellConfig { RequiredTouchPhase = TouchPhase.Began, CooldownDelay = new lfloat(spell.monsterConfig.BuildCooldown, 0) }.MakeLevel();
        return spell;
    }

    public override GameResources CastCost
    {
        get { return monsterConfig.BuyCost; }
    }

    protected override void Apply(Attackable castTarget, GraphPosition position)
    {
        // When AddMonster returns null, the unit is not counted in the owner's built tally.
        if (The.gameLogic.AddMonster(player, monsterKind) == null)
            return;
        Building.Count(player.gameInfo.Built, monsterKind);
    }
}
