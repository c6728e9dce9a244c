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
    public float Armor;
    public float AutoHealSpeed;
    public UnitCategory Category;
    internal UnitCategory originalCategory;
    internal bool invulnerable;
    internal bool hidden;
    internal bool autoMedPack;
    internal Attackable lastAttacker;

    public void Configure(UnitLevelConfig unit)
    {
        if (unit == null)
            return;
        MaxHP = HP = unit.MaxHP;
        AutoHealSpeed = unit.HpRegenSpeed;
        MaxEnergy = unit.MaxEnergy;
        Energy = unit.InitialEnergy;
        Armor = unit.Armor;
        Category = originalCategory = unit.Category;
    }

    public float HpPercent
    {
        get { return MaxHP > 0 ? HP / MaxHP : 0; }
    }

    public bool IsAlive()
    {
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
        if (!invulnerable)
            originalCategory = Category;
        invulnerable = true;
    }

    public void ClearInvul()
    {
        invulnerable = false;
    }

    public void RestoreCategory()
    {
        invulnerable = false;
        Category = originalCategory;
    }

    public void HideForced()
    {
        hidden = true;
    }

    public void EnableAutoMedPack()
    {
        autoMedPack = true;
    }

    public void OnHit(float damage, Attackable attacker = null)
    {
        if (invulnerable || HP <= 0)
            return;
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
        if (autoMedPack && HP > 0 && HpPercent < 0.3f)
            HP = MaxHP;
    }

    void OnDestroy()
    {
        if (The.Cells != null)
            The.Cells.Remove(this);
    }
}
