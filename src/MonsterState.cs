/// <summary>
/// State of a monster: idle, walking, casting or dead.
/// </summary>
public enum MonsterState
{
    Idle, Walk, Casting, Death
}
