/// <summary>
/// Kinds of damage a hit can carry: fire or projectile.
/// </summary>
public enum DamageType {
    Fire,
    Projectile,
}
