/// <summary>
/// Building identifiers in blocks of a hundred: 1xx human buildings and the Cage, 2xx nature, 3xx
/// invaders.
/// </summary>
public enum BuildingKind
{
	None = 0,

	HumanMain = 100,
	Lumbermill = 101,
	CrystalMine = 102,
	Boiler = 103,
	Bastion = 104,
	Cage = 105,

	NatureMain = 200,
	BloomingWood = 201,
	CrystalTemple = 202,
	PredatorFlower = 203,
	ElfCamp = 204,

	InvadersMain = 300,
	WoodPowerStation = 301,
	PrismaticEnergiser = 302,
	PrismaticTower = 303,
	WarpGate = 304,
}
