/*
 * Identifies every spell by number: default attacks after None, unit building at 10 and 11, a
 * custom spell at 20, then ranges in the 100s, 200s and 300s and general spells from 500. Values
 * are explicit, so members keep their numbers when others are added.
 */
using System;

public enum SpellKind
{
	None,

	/// <summary>
	/// Take 1 and 2 implicitly after None = 0.
	/// </summary>
	DefaultRangedAttack,
	DefaultMeleeAttack,

	BuildUnit = 10,
	BuildUnitOnSlot = 11,

	CustomSpell = 20,
	
	/// <summary>
	/// In this range 100, 101 and 108 are unassigned.
	/// </summary>
	CallTheBomb = 102,
    UltimateShot = 103,
    Grenade = 104,
    SmokeGrenade = 105,
    SteamShot = 106,
    FuriousHit = 107,
    HammerHitHigh = 109,
    DropTheBomb = 110,
    CannonShot = 111,
    CannonSiege = 112,
    TankShot = 113,
    WaveOfSteam = 114,
    CopterShot = 115,
    AirShipShot = 116,
    Explore = 117,
    JetPack = 118,
    FlameThrower = 119,
    /// <summary>
    /// Obsolete without an error flag, so uses compile with a warning and 120 stays taken.
    /// </summary>
    [Obsolete]
    SteamThrower = 120,
    Accelerate = 121,
    JetPackMob = 122,

    /// <summary>
    /// In this range 201, 210 and 211 are unassigned.
    /// </summary>
    TreeAttack = 200,
    GlobalLightning = 202,
    ChainLightning = 203,
    ElfAttackRanged = 204,
    [Obsolete]
    ElfAttackSpell = 205,
    Haste = 206,
    Charge = 207,
    BearAttack = 208,
    ArcherAttack = 209,
    EagleAttack = 212,
    Grab = 213,
    DruidHeal = 214,
    FireWindAir = 215,
    FireWindGround = 216,
    DeadlyRevenge = 217,
    BallLightning = 218,
    Tornado = 219,
    VolcanoEruption = 220,
    Earthquake = 221,
    [Obsolete]
    Tsunami = 222,
    BallLightningShot = 223,
    TornadoAttack = 224,
    GiantAntPoison = 225,
    Lightning = 226,
    Blizzard = 227,
    SpawnAnt = 228,
    GiantAntNonPoison = 229,

    /// <summary>
    /// This range runs without gaps from 300 to 315.
    /// </summary>
    AlienShot = 300,
    TargetDetected = 301,
    MineExplode = 302,
    AlienGunShot = 303,
    Invisibility = 304,
    Replicate = 305,
    DeathBallAttack = 306,
    Disenergize = 307,
    DisenergizerShot = 308,
    Capture = 309,
    StealUnit = 310,
    AlienShield = 311,
    InstantReinforcements = 312,
    ReverseTeleportation = 313,
    EnergyWall = 314,
    MindControl = 315,

	AirCrash = 500,	
	EmptySpell = 501,
	Healing = 502,
	CopterReload = 503,
	Follow = 504,
    Destruction = 505,
    ActivateFlamethrower = 506,
}
