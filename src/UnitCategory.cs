/*
 * Bit flags describing a unit: movement layer, body type, size, armor and role; one unit can carry
 * several at once.
 */
using System;

[Flags]
public enum UnitCategory
{
	None = 0,

	Ground = 1 << 0,
	Flying = 1 << 1,

	Biological = 1 << 2,
	Mechanical = 1 << 3,

	Average    = 1 << 4,
	Massive    = 1 << 5,
	Invul      = 1 << 6,
	Armored    = 1 << 7,
	Wooden     = 1 << 8,
	Hero       = 1 << 9,
	Building   = 1 << 10,
	MainBuilding = 1 << 11,
	/// <summary>
	/// Combines Building and Ground, so its value is 1024 + 1 = 1025.
	/// </summary>
	HumanBuilding= Building | Ground,
}
