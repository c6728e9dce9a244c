/// <summary>
/// Item slot tied to a backpack position; reset empties it.
/// </summary>
public class StorageSlot : StandartItemSlot
{
    internal Backpack backpack;
    internal int slotNumber;

    public void reset()
    {
        SetArtifact(null);
    }
}
