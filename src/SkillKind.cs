/// <summary>
/// Skill stats such as max health, regeneration speeds, armor and speed.
/// </summary>
public enum SkillKind
{
    MaxHp,
    AutoHealSpeed,
    EnergyRegenSpeed,
    MaxEnergy,
    Armor,
    Speed,
    Vision,
    Luck,
    Wisdom
}
