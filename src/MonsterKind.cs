/// <summary>
/// Identifies each monster type by a fixed number, with None as 0; the hundreds digit groups
/// related units into the 100, 200 and 300 ranges. Values are explicit, so adding or reordering
/// members keeps existing numbers.
/// </summary>
public enum MonsterKind
{
    None = 0,
    SteamHero = 100,
    RevoGirl = 101,
    /// <summary>
    /// 102 is unassigned, so the first range skips from RevoGirl (101) to Hammer (103).
    /// </summary>
    Hammer = 103,
    SteamoCopter = 104,
    Cannon = 105,
    SteamTank = 106,
    Airship = 107,
    SawMachine = 108,
    SteamHeroEnemy = 109,
    CannonSmall = 110,
    CannonBoss = 111,
    SawMachineBoss = 112,
    SteamTankSmall = 113,
    SteamTankBoss = 114,
    SawMachineSmall = 115,
    RevoGirlSmall = 116,
    SteamoCopterBoss = 117,
    HammerBoss = 118,
    SawMachineCrystal = 119,


    /// <summary>
    /// The second range starts at 203; 200 to 202 are unassigned.
    /// </summary>
    Elf = 203,
    Ent = 204,
    Mastadont = 205,
    ElfArcher = 206,
    GiantAnt = 207,
    Eagle = 208,
    Druid = 209,
    Dragon = 210,
    LightningBall = 211,
    Tornado = 212,
    RootTrap = 213,
    WallPlant = 214,
    MastadontSmall = 215,
    GiantAntSmall = 216,
    MastadontBoss = 217,
    Scorpion = 218,
    ScorpionSmall = 219,
    ScorpionBoss = 220,
    ElfArcherBoss = 221,
    EagleSmall = 222,
    EagleBoss = 223,
    EntSmall = 224,
    EntBoss = 225,
    Atara = 226,

    /// <summary>
    /// The third range starts at 300 and runs without gaps to 308.
    /// </summary>
    AlienHero = 300,
    WalkingMine = 301,
    AlienWithGun = 302,
    Interceptor = 303,
    DeathBall = 304,
    Disenergizer = 305,
    MindController = 306,
    Ufo = 307,
    EnergyWall = 308,
}
