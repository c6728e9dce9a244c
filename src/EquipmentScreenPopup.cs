/// <summary>
/// An IngamePopup subtype with no members, so all its behaviour is inherited.
/// </summary>
public class EquipmentScreenPopup : IngamePopup
{
}
