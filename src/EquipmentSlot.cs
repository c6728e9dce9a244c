/// <summary>
/// An item slot with no members; its slot kind, artifact and SetArtifact are inherited.
/// </summary>
public class EquipmentSlot : StandartItemSlot
{
}
