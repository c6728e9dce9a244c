/// <summary>
/// The function a building fills; BuildingsSetup gives each race one building per role, and only
/// the Cage has None.
/// </summary>
public enum BuildingRole
{
	None,
	Main,
	WoodGenerator,
	CrystalGenerator,
	Tower,
	Barracks,
}
