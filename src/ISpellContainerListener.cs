/// <summary>
/// Notified when a spell is added to or removed from a container.
/// </summary>
public interface ISpellContainerListener
{
    void SpellAdded(Spell spell);
    void SpellRemoved(Spell spell);
}
