/*
 * Describes unit stats in two forms: UnitConfig is an editable template whose level-dependent
 * values are lfloat fields, some paired with a Koef, and UnitLevelConfig is the read-only snapshot
 * for one level. MakeLevel resolves each lfloat for the requested level, scales the health bar
 * size and takes drop values from the supplied GoldSetup.DropConfig. It passes all of these to the
 * UnitLevelConfig constructor by position. The snapshot can then render its main stats for a
 * popup, either as label/value pairs or as a formatted multi-line string.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Text;

/// <summary>
/// All properties have private setters assigned only in the constructor, so a level snapshot cannot
/// change after MakeLevel builds it.
/// </summary>
public class UnitLevelConfig
{
    /// <summary>
    /// Arguments are positional and several names differ from the properties they fill:
    /// autoHealSpeed goes to HpRegenSpeed, autoEnergySpeed to EnergyRegenSpeed, autoEnergyDelay to
    /// EnergyRegenDelay and punchArmor to PunchResistance. MakeLevel must keep this exact order.
    /// </summary>
    public UnitLevelConfig(int maxAmmo,float maxHP, float autoHealSpeed, float autoHealDelay, float autoEnergySpeed, float autoEnergyDelay, float maxEnergy, float initialEnergy, float armor, float minDamage,  float visionRange,
        float speed, float rotationSpeed, bool ignoreTeleports, Vector3 healthBarOffset, Vector3 healthBarSize, UnitCategory category, DamageEffect damageEffects, float halfWidth, Race race,
		float researchTime, float mass, float aggroTime, float aggroRangeFront, float aggroRangeBack, float aggroMemory, Vector3 positionOffset,
		ResourceSpeed dropChance, ResourceSpeed dropPercent, ResourceSpeed dropAbsolute, float minZ, float maxZ, float punchArmor, bool alignHorizontally, bool energyRegenDependOnHp,
		float energyMult, float energyMaxMult)
    {
        MaxAmmo = maxAmmo;
        MaxHP = maxHP;
        HpRegenSpeed = autoHealSpeed;
        AutoHealDelay = autoHealDelay;
        EnergyRegenSpeed = autoEnergySpeed;
        EnergyRegenDelay = autoEnergyDelay;
        MaxEnergy = maxEnergy;
        InitialEnergy = initialEnergy;
        Armor = armor;
        MinDamage = minDamage;
        VisionRange = visionRange;
        Speed = speed;
        RotationSpeed = rotationSpeed;
        IgnoreTeleports = ignoreTeleports;
        HealthBarOffset = healthBarOffset;
        HealthBarSize = healthBarSize;
        Category = category;
        DamageEffects = damageEffects;
        HalfWidth = halfWidth;
        Race = race;
        ResearchTime = researchTime;
        Mass = mass;
        AggroTime = aggroTime;
        AggroRangeFront = aggroRangeFront;
        AggroRangeBack = aggroRangeBack;
        AggroMemory = aggroMemory;
        PositionOffset = positionOffset;
        DropChance = dropChance;
        DropPercent = dropPercent;
        DropAbsolute = dropAbsolute;
        MinZ = minZ;
        MaxZ = maxZ;
	    PunchResistance = punchArmor;
        AlignHorizontally = alignHorizontally;
	    EnergyRegenDependOnHp = energyRegenDependOnHp;
        EnergyMult = energyMult;
        EnergyMaxMult = energyMaxMult;
    }

    public int MaxAmmo { get; private set; }
    public float MaxHP { get; private set; }

    public float HpRegenSpeed { get; private set; }

    public float AutoHealDelay { get; private set; }

    public float EnergyRegenSpeed { get; private set; }

    public float EnergyRegenDelay { get; private set; }

    public float MaxEnergy { get; private set; }

    public float InitialEnergy { get; private set; }

    public bool EnergyRegenDependOnHp {get;private set;}

    public float EnergyMaxMult { get; private set; }

    public float EnergyMult { get; private set; }


    public float Armor { get; private set; }

    public float MinDamage { get; private set; }

    public float VisionRange { get; private set; }


    public float Speed { get; private set; }

    public float PunchResistance {get; private set; }

    public float RotationSpeed { get; private set; }

    public bool IgnoreTeleports { get; private set; }

    public Vector3 HealthBarOffset { get; private set; }

    public Vector3 HealthBarSize { get; private set; }

    public UnitCategory Category { get; private set; }

    public DamageEffect DamageEffects { get; private set; }

    public float HalfWidth { get; private set; }

    public Race Race { get; private set; }

    public float ResearchTime { get; private set; }


    public float Mass { get; private set; }

    public float AggroTime { get; private set; }

    public float AggroRangeFront { get; private set; }

    public float AggroRangeBack { get; private set; }

    public float AggroMemory { get; private set; }

    public Vector3 PositionOffset { get; private set; }

    public ResourceSpeed DropChance { get; private set; }

    public ResourceSpeed DropPercent { get; private set; }

    public ResourceSpeed DropAbsolute { get; private set; }

    public float MinZ { get; private set; }

    public float MaxZ { get; private set; }

    public bool AlignHorizontally { get; private set; }

    /// <summary>
    /// Always returns localized label and value pairs for HP and armor. Speed and max energy are
    /// added only when above float.Epsilon, so a unit with zero speed and no energy shows two rows.
    /// The method is virtual, so overrides can extend the list.
    /// </summary>
    public virtual List<KeyValuePair<string,string>> ToPopupList() 
    {
        var list = new List<KeyValuePair<string, string>>();

        list.Add(new KeyValuePair<string, string>(Localization.Localize("HP"), MaxHP.ToString()));
        list.Add(new KeyValuePair<string, string>(Localization.Localize("UnitArmor"), Armor.ToString()));
        if (Speed > float.Epsilon)
        {
            list.Add(new KeyValuePair<string, string>(Localization.Localize("UnitSpeed"), Speed.ToString()));
        }
        if (MaxEnergy > float.Epsilon)
        {
	        list.Add(new KeyValuePair<string, string>(Localization.Localize("MaxEnergy"), MaxEnergy.ToString()));
        }

        return list;
    }

	/// <summary>
	/// Uses each localized text as a format string with the value as {0}, one line per stat, each
	/// ending in a newline. Speed and energy are skipped when not above 0, a slightly different
	/// test from the float.Epsilon one in ToPopupList.
	/// </summary>
	public string ToPopup()
	{
		StringBuilder b = new StringBuilder(256);

		b.Append( string.Format(Localization.Localize("HP"), MaxHP)).Append( "\n" );
		b.Append( string.Format( Localization.Localize( "UnitArmor" ), Armor)).Append( "\n" );
		if (Speed > 0)
		{
			b.Append(string.Format( Localization.Localize( "UnitSpeed" ), Speed)).Append( "\n" );
		}
		if (MaxEnergy > 0)
		{
			b.Append(string.Format( Localization.Localize( "MaxEnergy" ), MaxEnergy)).Append( "\n" );
		}
		return b.ToString();
	}
}

/// <summary>
/// Fields with a matching Koef are scaled by lfloat.ApplyKoef using level and maxLevel. Other
/// lfloat fields are read per level with lfloat.GetValue, and plain fields are copied into the
/// snapshot unchanged.
/// </summary>
public class UnitConfig
{
    public lfloat Speed;
    public float SpeedKoef;

    public lfloat VisionRange;

    public lfloat MaxHP;
    /// <summary>
    /// MaxHpKoef and AutoHealSpeedKoef default to 0.05, while SpeedKoef and ArmorKoef default to 0.
    /// </summary>
    public float MaxHpKoef = 0.05f;

    public lfloat AutoHealSpeed;
    public float AutoHealSpeedKoef = 0.05f;

    public lfloat AutoHealDelay;

    public lfloat EnergyRegenSpeed;
    public lfloat EnergyRegenDelay;

    public lfloat MaxEnergy;

    public lfloat InitialEnergy;

    public lfloat Armor;
    public float ArmorKoef;

    public lfloat MinDamage;
    public lfloat PunchResistance;

    public float RotationSpeed = 5f;

    public bool IgnoreTeleports;

    public Vector3 HealthBarOffset = new Vector3(0, 2, 0);

    /// <summary>
    /// Built from a Vector2, so z is 0; MakeLevel multiplies it by HealthBarSizeScale.
    /// </summary>
    public Vector3 HealthBarSize = new Vector2(1, 0.1f);

    public float HealthBarSizeScale = 1;

    public UnitCategory Category;

    public DamageEffect DamageEffects;

    public float HalfWidth;

    public Race Race;

    public float ResearchTime;

    public float Mass;

    public float AggroTime;

    public float AggroRangeFront;

    public float AggroRangeBack;

    public float AggroMemory;

    public Vector3 PositionOffset;

    public float MinZ;

    public float MaxZ;

    public int MaxAmmo;

    /// <summary>
    /// MakeLevel ignores this field and the next one and reads drop values from its DropConfig
    /// argument instead.
    /// </summary>
    [System.Obsolete]
    public ResourceSpeed DropChance = new ResourceSpeed();

    [System.Obsolete]
    public ResourceSpeed DropPercent = new ResourceSpeed();

    public bool AlignHorizontally = false;

	public bool EnergyRegenDependOnHp = false;
	/// <summary>
	/// Both default to 1 and are resolved per level in MakeLevel.
	/// </summary>
	public lfloat EnergyMult = 1;
	public lfloat EnergyMaxMult = 1;

	/// <summary>
	/// maxLevel only matters for the four Koef-scaled stats: HP, auto-heal speed, armor and speed;
	/// every other lfloat depends on level alone. dropConfig is dereferenced for its three drop
	/// tables, each leveled with the same level, so it must not be null.
	/// </summary>
	public UnitLevelConfig MakeLevel(int level, int maxLevel, GoldSetup.DropConfig dropConfig)
    {
	    float maxHp = lfloat.ApplyKoef(MaxHP, MaxHpKoef, level, maxLevel);
	    float speed = lfloat.ApplyKoef(Speed, SpeedKoef, level, maxLevel);
	    float energyMult = lfloat.GetValue(EnergyMult, level);
	    return new UnitLevelConfig(MaxAmmo, maxHp, lfloat.ApplyKoef(AutoHealSpeed, AutoHealSpeedKoef, level, maxLevel),
            lfloat.GetValue(AutoHealDelay, level), lfloat.GetValue(EnergyRegenSpeed, level), lfloat.GetValue(EnergyRegenDelay, level),
            lfloat.GetValue(MaxEnergy, level), lfloat.GetValue(InitialEnergy, level),
            lfloat.ApplyKoef(Armor, ArmorKoef, level, maxLevel), lfloat.GetValue(MinDamage, level), lfloat.GetValue(VisionRange, level),
            speed, RotationSpeed, IgnoreTeleports, HealthBarOffset, HealthBarSize * HealthBarSizeScale, Category, DamageEffects, HalfWidth, Race,
			ResearchTime, Mass, AggroTime, AggroRangeFront, AggroRangeBack, AggroMemory, PositionOffset,
		    dropConfig.DropChance.MakeLevel(level), dropConfig.DropPercent.MakeLevel(level), dropConfig.DropAbsolute.MakeLevel(level), MinZ, MaxZ,
		    lfloat.GetValue(PunchResistance, level), AlignHorizontally, EnergyRegenDependOnHp, energyMult, lfloat.GetValue(EnergyMaxMult, level));
    }

    /// <summary>
    /// The copy is made by Cloner.Clone, which decides how deep it goes.
    /// </summary>
    public UnitConfig Clone()
    {
        return Cloner.Clone(this);
    }
}
