/// <summary>
/// Named cooldown groups a spell can belong to, with None as the zero value.
/// </summary>
public enum SpellCooldownGroup {
    None,
    Global,
    RifleShot,
    Hand,
    Hand2,
    MagicSpell,
    Barrel,
    Steam,
    AntAttack,
}
