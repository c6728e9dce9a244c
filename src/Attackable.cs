/*
 * Health, energy and armor of anything that can be attacked, unit or building, plus its owner.
 * Configure loads a level config; OnHit takes armor-reduced damage and, at zero HP, calls Die on
 * the monster or building it belongs to; Update regenerates HP and energy each frame.
 */
using UnityEngine;

public class Attackable : LivingCreature
{
    internal PlayerClass player;
    internal Monster monster;
    internal Building building;
    internal AbstractAI ai;
    public float HP = 100;
    public float MaxHP = 100;
    public float Energy;
    public float MaxEnergy;
    public float EnergyRegenSpeed;
    public float Armor;
    public float AutoHealSpeed;
    public float VisionRange;
    internal float AggroTime;
    public UnitCategory Category;
    internal bool invulnerable;
    internal bool autoMedPack;
    internal Attackable lastAttacker;

    public void Configure(UnitLevelConfig unit)
    {
        if (unit == null)
            return;
        MaxHP = HP = unit.MaxHP;
        AutoHealSpeed = unit.HpRegenSpeed;
        Energy = unit.InitialEnergy;
        MaxEnergy = unit.MaxEnergy;
        EnergyRegenSpeed = unit.EnergyRegenSpeed;
        Armor = unit.Armor;
        Category = unit.Category;
        VisionRange = unit.VisionRange;
        AggroTime = unit.AggroTime;
    }

    public float HpPercent
    {
        // Gives 0 rather than dividing when MaxHP is 0.
        get { return MaxHP > 0 ? HP / MaxHP : 0; }
    }

    public bool IsAlive()
    {
        // Unity's overloaded null check makes a destroyed component count as dead.
        return this != null && HP > 0;
    }

    public void SetPlayer(PlayerClass newPlayer)
    {
        player = newPlayer;
    }

    public void SetMaxHpCinematic(float hp)
    {
        MaxHP = hp;
        HP = hp;
    }

    public void SetMaxHP(float hp)
    {
        MaxHP = hp;
        // Lowering the maximum clips HP: HP 80 with a new maximum of 50 becomes 50; raising it
        // leaves HP as is.
        HP = Mathf.Min(HP, MaxHP);
    }

    public void SetArmor(float armor)
    {
        Armor = armor;
    }

    public void AddHP(float hp)
    {
        HP = Mathf.Min(MaxHP, HP + hp);
    }

    public void SetInvul()
    {
        invulnerable = true;
    }

    public void ClearInvul()
    {
        invulnerable = false;
    }

    public void RestoreCategory()
    {
        ClearInvul();
    }

    public void HideForced()
    {
    }

    public void EnableAutoMedPack()
    {
        autoMedPack = true;
    }

    public void OnHit(float damage, Attackable attacker = null)
    {
        // Invulnerable or dead targets ignore hits, so Die is called at most once from here.
        if (invulnerable || HP <= 0)
            return;
        // Armor is subtracted flat and never heals: 30 damage against armor 10 removes 20 HP, and
        // 5 damage against it removes none.
        HP -= Mathf.Max(0, damage - Armor);
        if (attacker != null)
            lastAttacker = attacker;
        if (ai != null)
            ai.OnHit(damage);
        if (HP <= 0)
        {
            HP = 0;
            if (monster != null)
                monster.Die();
            else if (building != null)
                building.Die(false);
        }
    }

    void Update()
    {
        if (HP > 0 && AutoHealSpeed > 0)
            AddHP(AutoHealSpeed * Time.deltaTime);
        if (HP > 0 && Energy < MaxEnergy)
            Energy = Mathf.Min(MaxEnergy, Energy + EnergyRegenSpeed * Time.deltaTime);
        // The med pack refills HP whenever it falls below 30% of the maximum, every frame, and
        // stays on.
        if (autoMedPack && HP > 0 && HpPercent < 0.3f)
            HP = MaxHP;
    }

    void OnDestroy()
    {
        if (The.Cells != null)
            The.Cells.Remove(this);
    }
}
