/*
 * Holds one player's whole progress and turns it into save text and back: campaign, race and hero,
 * gold, completed and unlocked levels, stars, building, monster, spell and skill levels, and
 * artifacts. Mutating methods set ChangedSinceServerSave, which SaveProgress reads to decide
 * whether a server upload is needed and clears after one. SetupForCampaign is the common entry for
 * a fresh save, a reset and a campaign switch; it only fills entries that are missing, so progress
 * already recorded survives. Saving serializes the object to JSON, optionally encrypts it, stores
 * it in PlayerPrefs beside a short ';'-packed description and keeps up to MaxBackups older copies.
 * Loading reverses this and rejects text that fails to parse or carries another format version.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using JsonFx.Json;
using UnityEngine;

public class SessionPlayer
{
    public enum RWMode
    {
        Read,
        Write
    }

    /// <summary>
    /// Keys under which PlayerPrefs keeps the current save text, its packed description and the
    /// comma-separated list of backup suffixes; backups append a suffix to the first two.
    /// </summary>
    private const string SaveKey = "save";
    private const string DescriptionKey = "saveDescription";
    private const string BackupListKey = "saveBackups";
    /// <summary>
    /// Once a sixth backup is written, the oldest one is deleted.
    /// </summary>
    private const int MaxBackups = 5;

    /// <summary>
    /// Starts at the current format, so a new object saves with it; after loading, FromText
    /// compares the stored value and rejects any other.
    /// </summary>
    public int Version = GlobalSetup.CurrentSaveFormatVersion;
    public Campaign CurrentCampaign;
    public Race Race;
    public DifficultyLevel DifficultyLevel = DifficultyLevel.Normal;
    public int CurrentGold;
    public int EndlessLevel = 1;
    public List<Campaign> UnlockedCampaigns = new List<Campaign>();
    public Dictionary<Campaign, int> BoughtStars = new Dictionary<Campaign, int>();
    /// <summary>
    /// Level name to the highest difficulty it was won at; CompleteLevel only ever raises the
    /// stored value.
    /// </summary>
    public Dictionary<string, DifficultyLevel> CompletedLevels = new Dictionary<string, DifficultyLevel>();
    /// <summary>
    /// Keyed by scene, not by level name, unlike the other level dictionaries.
    /// </summary>
    public Dictionary<string, bool> UnlockedLevels = new Dictionary<string, bool>();
    public Dictionary<string, int> LevelGoldOnce = new Dictionary<string, int>();
    public MonsterKind HeroMonster;
    /// <summary>
    /// Hero level, skill points and experience are kept per hero monster, so each hero progresses
    /// separately.
    /// </summary>
    public Dictionary<MonsterKind, pint> HeroLevel = new Dictionary<MonsterKind, pint>();
    public Dictionary<MonsterKind, pint> SkillPoints = new Dictionary<MonsterKind, pint>();
    public Dictionary<MonsterKind, pint> HeroExp = new Dictionary<MonsterKind, pint>();
    /// <summary>
    /// Keyed only by skill, so skill levels are shared by all heroes while the points that buy them
    /// are per hero.
    /// </summary>
    public Dictionary<SkillKind, pint> CurrentHeroSkillLevel = new Dictionary<SkillKind, pint>();
    public Dictionary<SpellKind, pint> HeroSpellLevel = new Dictionary<SpellKind, pint>();
    public Dictionary<BuildingKind, int> BuildingLevels = new Dictionary<BuildingKind, int>();
    public Dictionary<MonsterKind, int> MonsterLevels = new Dictionary<MonsterKind, int>();
    public List<Artifact> Artifacts = new List<Artifact>();
    /// <summary>
    /// Positions in Artifacts, not artifacts themselves; removing or reordering Artifacts changes
    /// which artifacts these indices mean.
    /// </summary>
    public List<int> EquippedArtifacts = new List<int>();

    internal GameInfo gameInfo = new GameInfo();
    /// <summary>
    /// Set by every mutating method and cleared only after a server upload in SaveProgress.
    /// </summary>
    internal bool ChangedSinceServerSave;

    /// <summary>
    /// Default-unlocked campaigns are added first, so SetupForCampaign only appends the chosen one
    /// if it is not already among them.
    /// </summary>
    public static SessionPlayer CreateDefaultSave(Campaign campaign)
    {
        var player = new SessionPlayer();
        player.UnlockedCampaigns.AddRange(CampaignSetup.GetUnlockedBydefaultCampaigns().Select(c => c.Campaign));
        player.SetupForCampaign(campaign);
        return player;
    }

    /// <summary>
    /// Each step checks before writing, so calling this again on a save that already has progress
    /// changes only the current campaign, race and hero, and grants just what is still missing.
    /// </summary>
    public void SetupForCampaign(Campaign campaign)
    {
        CampaignSetup setup = CampaignSetup.Campaigns[campaign];
        CurrentCampaign = campaign;
        Race = setup.Race;
        HeroMonster = HeroFor(Race);
        if (!UnlockedCampaigns.Contains(campaign))
        {
            UnlockedCampaigns.Add(campaign);
        }
        // Only a hero seen for the first time starts at level 1 with no skill points; a returning
        // hero keeps its numbers.
        if (!HeroLevel.ContainsKey(HeroMonster))
        {
            HeroLevel[HeroMonster] = 1;
            SkillPoints[HeroMonster] = 0;
        }
        // Every skill gets an entry at 0 so later reads find a key.
        foreach (SkillKind skill in Enum.GetValues(typeof(SkillKind)))
        {
            if (!CurrentHeroSkillLevel.ContainsKey(skill))
            {
                CurrentHeroSkillLevel[skill] = 0;
            }
        }
        // What costs nothing to unlock, the Main among it, comes unlocked with the campaign.
        foreach (BuildingConfig building in BuildingsSetup.Buildings.Values)
        {
            if (building.UnitConfig.Race == Race && GetBuildingUnlockedLevel(building.BuildingKind) == 0
                && BuildingsSetup.GetBuildingLevelConfig(building.BuildingKind, 1).ResearchUnlockCost <= 0)
            {
                BuildingLevels[building.BuildingKind] = 1;
            }
        }
        // The hero itself is skipped; only free monsters of this race that are still at level 0
        // are raised to level 1.
        foreach (MonsterKind monster in GoldSetup.MonsterUpgradeCost.Keys)
        {
            if (monster != HeroMonster && GetMonsterUpgradeLevel(monster) == 0 && GoldSetup.MonsterUnlockCost(monster) <= 0
                && MonstersSetup.GetMonsterConfig(monster).UnitConfig.Race == Race)
            {
                MonsterLevels[monster] = 1;
            }
        }
        // Only the first level's scene is opened here; later ones open through CompleteLevel.
        if (setup.Levels.Count > 0)
        {
            UnlockedLevels[setup.Levels[0].Scene] = true;
        }
        ChangedSinceServerSave = true;
    }

    /// <summary>
    /// Nature maps to Elf, Aliens to AlienHero, and every other race falls through to SteamHero.
    /// </summary>
    private static MonsterKind HeroFor(Race race)
    {
        switch (race)
        {
            case Race.Nature:
                return MonsterKind.Elf;
            case Race.Aliens:
                return MonsterKind.AlienHero;
            default:
                return MonsterKind.SteamHero;
        }
    }

    /// <summary>
    /// Clears completion, unlock and once-gold records for this campaign's levels and its bought
    /// stars, then SetupForCampaign reopens the first level. Building, monster, spell and hero
    /// levels are kept, and EndlessLevel, which is not per campaign, goes back to 1.
    /// </summary>
    public void ResetCampaign(Campaign campaign)
    {
        foreach (LevelConfig level in CampaignSetup.Campaigns[campaign].Levels)
        {
            CompletedLevels.Remove(level.Name);
            UnlockedLevels.Remove(level.Scene);
            LevelGoldOnce.Remove(level.Name);
        }
        BoughtStars.Remove(campaign);
        EndlessLevel = 1;
        SetupForCampaign(campaign);
    }

    public void ChangeCampaign(Campaign campaign)
    {
        SetupForCampaign(campaign);
        // Clearing the current level keeps a level from the previous campaign from being loaded.
        Session.CurrentLevel = null;
    }

    /// <summary>
    /// For each other campaign that is fully completed, adds the one-time gold of its first level
    /// at Insane difficulty, read from the reward table.
    /// </summary>
    public void ApplyGoldBonus()
    {
        foreach (Campaign campaign in CampaignSetup.Campaigns.Keys.Where(c => c != CurrentCampaign && IsCampaignCompleted(c)))
        {
            AddGold(GoldSetup.GoldRewardForMissionOnce[campaign].GetIntValue(1, DifficultyLevel.Insane));
        }
    }

    public bool IsCampaignUnlocked(Campaign campaign)
    {
        return UnlockedCampaigns.Contains(campaign);
    }

    public bool IsCampaignCompleted(Campaign campaign)
    {
        var levels = CampaignSetup.Campaigns[campaign].Levels;
        // A campaign with no levels never counts as completed.
        return levels.Count > 0 && levels.All(l => IsLevelCompleted(l.Name));
    }

    /// <summary>
    /// A campaign whose first level is not completed starts straight in that level; otherwise,
    /// including a campaign with no levels, the upgrade screen loads.
    /// </summary>
    public void LoadUpgradeScreenOrLevel()
    {
        LevelConfig first = CampaignSetup.Campaigns[CurrentCampaign].Levels.FirstOrDefault();
        if (first != null && !IsLevelCompleted(first.Name))
        {
            Session.CurrentLevel = first;
            // A DefaultDifficulty of None keeps the difficulty the player already has.
            DifficultyLevel = first.DefaultDifficulty == DifficultyLevel.None ? DifficultyLevel : first.DefaultDifficulty;
            Session.LoadGameLevel();
        }
        else
        {
            Session.LoadScene("UpgradeScreen");
        }
    }

    #region Levels and stars

    public bool IsLevelCompleted(string levelName)
    {
        return CompletedLevels.ContainsKey(levelName);
    }

    public bool IsLevelCompletedAt(string levelName, DifficultyLevel difficultyLevel)
    {
        DifficultyLevel completed;
        // Relies on DifficultyLevel ordering: a level won at a higher difficulty also counts as
        // completed at every lower one.
        return CompletedLevels.TryGetValue(levelName, out completed) && completed >= difficultyLevel;
    }

    public bool IsLevelUnlocked(string levelName)
    {
        // Only looks in the current campaign, so a name from another campaign reads as locked.
        var level = CampaignSetup.Campaigns[CurrentCampaign].Levels.FirstOrDefault(l => l.Name == levelName);
        return level != null && UnlockedLevels.ContainsKey(level.Scene);
    }

    /// <summary>
    /// Records the win at the session's DifficultyLevel, unlocks a following level and advances the
    /// endless counter.
    /// </summary>
    public void CompleteLevel(LevelConfig level)
    {
        DifficultyLevel completed;
        // Keeps the best difficulty: winning again at a lower one leaves the stored value as it
        // is.
        if (!CompletedLevels.TryGetValue(level.Name, out completed) || completed < DifficultyLevel)
        {
            CompletedLevels[level.Name] = DifficultyLevel;
        }
        var levels = CampaignSetup.Campaigns[CurrentCampaign].Levels;
        // Unlocks the list entry at position Index, so a level with Index 2 opens levels[2]; a
        // level whose Index is 0 or equals the count unlocks nothing.
        if (level.Index >= 1 && level.Index < levels.Count)
        {
            UnlockedLevels[levels[level.Index].Scene] = true;
        }
        if (level.EndlessIndex > 0)
        {
            // After winning endless stage 4, the next endless stage offered is 5.
            EndlessLevel = level.EndlessIndex + 1;
        }
        ChangedSinceServerSave = true;
    }

    public bool AllLevelsCompleted()
    {
        return IsCampaignCompleted(CurrentCampaign);
    }

    public LevelConfig DetectNextUnlockedLevel()
    {
        var levels = CampaignSetup.Campaigns[CurrentCampaign].Levels;
        // Returns the first uncompleted level, or the last level once all are done.
        return levels.FirstOrDefault(l => !IsLevelCompleted(l.Name)) ?? levels.Last();
    }

    public int GetMaxUnlockedLevel()
    {
        var levels = CampaignSetup.Campaigns[CurrentCampaign].Levels;
        // Starts at 1, so with nothing unlocked the answer is still 1; otherwise it is the highest
        // Index among unlocked scenes.
        int max = 1;
        foreach (var level in levels)
        {
            if (UnlockedLevels.ContainsKey(level.Scene))
            {
                max = Math.Max(max, level.Index);
            }
        }
        return max;
    }

    public int GetNextEndlessLevel()
    {
        return EndlessLevel;
    }

    public bool IsEndlessUnlocked()
    {
        return AllLevelsCompleted() && CampaignSetup.Campaigns[CurrentCampaign].IsEndlessEnabled();
    }

    public int GetTotalStars(Campaign campaign)
    {
        // The maximum counts every level at Insane: if Insane were worth 3 stars, 10 levels would
        // give 30.
        return CampaignSetup.Campaigns[campaign].Levels.Count * Session.ToStars(DifficultyLevel.Insane);
    }

    public int GetTotalStarsEarnedAndBought(Campaign campaign)
    {
        int stars = 0;
        foreach (var level in CampaignSetup.Campaigns[campaign].Levels)
        {
            DifficultyLevel completed;
            if (CompletedLevels.TryGetValue(level.Name, out completed))
            {
                stars += Session.ToStars(completed);
            }
        }
        int bought;
        BoughtStars.TryGetValue(campaign, out bought);
        // Earned plus bought stars, capped at the campaign's maximum: with a maximum of 30, 25
        // earned and 10 bought give 30.
        return Math.Min(GetTotalStars(campaign), stars + bought);
    }

    public bool IsStarsEnoughtForLevel(string levelName, Campaign campaign)
    {
        var setup = CampaignSetup.Campaigns[campaign];
        var level = setup.Levels.FirstOrDefault(l => l.Name == levelName);
        // A name not found in the campaign is treated as one past its last level.
        int index = level == null ? setup.Levels.Count : level.Index;
        return GetTotalStarsEarnedAndBought(campaign) >= setup.GetNeededStartForLevel(index);
    }

    public void BuyStars(int count)
    {
        int bought;
        BoughtStars.TryGetValue(CurrentCampaign, out bought);
        // Bought stars accumulate per campaign; GetTotalStarsEarnedAndBought caps their effect.
        BoughtStars[CurrentCampaign] = bought + count;
        ChangedSinceServerSave = true;
    }

    #endregion

    #region Gold

    public bool EnoughGold(int cost)
    {
        return CurrentGold >= cost;
    }

    public void AddGold(int gold)
    {
        CurrentGold += gold;
        ChangedSinceServerSave = true;
    }

    public void AddBonusGold(int gold)
    {
        AddGold(gold);
    }

    public void NotifyGoldAndRubies()
    {
        GuiBase.UpdateResourceListeners();
    }

    public int GetWinGoldEveryWin(DifficultyLevel difficultyLevel, LevelConfig level)
    {
        // Reward for each win, looked up by level index and difficulty in the current campaign's
        // table.
        return GoldSetup.GoldRewardForMissionEveryWin[CurrentCampaign].GetIntValue(level.Index, difficultyLevel);
    }

    public int GetLeftWinGoldOnce(DifficultyLevel difficultyLevel, LevelConfig level)
    {
        int paid;
        LevelGoldOnce.TryGetValue(level.Name, out paid);
        // The one-time reward minus what LevelGoldOnce records as already paid, never below 0.
        return Math.Max(0, GoldSetup.GoldRewardForMissionOnce[CurrentCampaign].GetIntValue(level.Index, difficultyLevel) - paid);
    }

    #endregion

    #region Buildings and spells

    public int GetBuildingUnlockedLevel(BuildingKind buildingKind)
    {
        int level;
        // A missing entry leaves level at 0, meaning not unlocked.
        BuildingLevels.TryGetValue(buildingKind, out level);
        return level;
    }

    public bool IsUnlocked(BuildingKind buildingKind)
    {
        return GetBuildingUnlockedLevel(buildingKind) > 0;
    }

    public int GetNextUpgradeLevel(BuildingKind buildingKind)
    {
        return GetBuildingUnlockedLevel(buildingKind) + 1;
    }

    /// <summary>
    /// The level cap and the requirements are checked before paying, so a refused upgrade costs
    /// nothing; the level is raised only after payment succeeds.
    /// </summary>
    public bool UpgradeBuilding(BuildingRole buildingRole, int rubyPrice)
    {
        BuildingKind kind = BuildingsSetup.GetBuildingKind(Race, buildingRole);
        int next = GetNextUpgradeLevel(kind);
        if (next > BuildingsSetup.GetMaxLevel(kind) || !BuildingsSetup.GetBuildingConfig(kind).Reqs.Fits(this))
        {
            return false;
        }
        if (!Pay((int)BuildingsSetup.GetBuildingLevelConfig(kind, next).ResearchUnlockCost, rubyPrice, TransactionType.UpgradeBuilding))
        {
            return false;
        }
        BuildingLevels[kind] = next;
        ChangedSinceServerSave = true;
        return true;
    }

    /// <summary>
    /// A positive ruby price takes priority and the gold cost is then ignored; without an
    /// integration service the ruby path always fails. The gold path deducts and notifies resource
    /// listeners but leaves ChangedSinceServerSave to the caller.
    /// </summary>
    private bool Pay(int goldCost, int rubyPrice, TransactionType transactionType)
    {
        if (rubyPrice > 0)
        {
            return Session.IntegrationService != null && Session.IntegrationService.Consume(WealthType.RUBIES, rubyPrice, transactionType);
        }
        if (!EnoughGold(goldCost))
        {
            return false;
        }
        CurrentGold -= goldCost;
        NotifyGoldAndRubies();
        return true;
    }

    public bool UpgradeMonster(MonsterKind monsterKind, int rubyPrice)
    {
        int next = GetMonsterUpgradeLevel(monsterKind) + 1;
        // The || chain stops at the first failure, so Pay runs only when the level cap and
        // requirements both pass.
        if (next > MonstersSetup.GetMonsterConfig(monsterKind).MaxLevel || !MonstersSetup.GetMonsterConfig(monsterKind).Reqs.Fits(this) || !Pay(GetNextMonsterUpgradeCost(monsterKind), rubyPrice, TransactionType.UpgradeUnit))
        {
            return false;
        }
        MonsterLevels[monsterKind] = next;
        ChangedSinceServerSave = true;
        return true;
    }

    public bool UpgradeSpell(SpellKind spellKind, int rubyPrice)
    {
        int next = GetNextUpgradeLevel(spellKind);
        // && binds tighter than ||, so the level cap is waived once endless is unlocked, letting
        // spells go past SpellsSetup's maximum; requirements and payment still apply.
        if (next > SpellsSetup.GetMaxLevel(spellKind) && !IsEndlessUnlocked() || !SpellsSetup.GetSpellConfig(spellKind).Reqs.Fits(this) || !Pay(GetNextSpellUpgradeCost(spellKind), rubyPrice, TransactionType.UpgradeSpell))
        {
            return false;
        }
        HeroSpellLevel[spellKind] = next;
        ChangedSinceServerSave = true;
        return true;
    }

    public int GetMonsterUpgradeLevel(MonsterKind monsterKind)
    {
        int level;
        MonsterLevels.TryGetValue(monsterKind, out level);
        return level;
    }

    public bool IsUnlocked(MonsterKind monsterKind)
    {
        return GetMonsterUpgradeLevel(monsterKind) > 0;
    }

    public int GetNextMonsterUpgradeCost(MonsterKind monsterKind)
    {
        // The table value for the next level, clamped to at least 0.
        return Mathf.Max(0, GoldSetup.MonsterUpgradeCost[monsterKind].GetIntValue(GetMonsterUpgradeLevel(monsterKind) + 1));
    }

    private int GetSpellLevel(SpellKind spellKind)
    {
        return HeroSpellLevel.ContainsKey(spellKind) ? HeroSpellLevel[spellKind].GetValue() : 0;
    }

    public bool IsUnlocked(SpellKind spellKind)
    {
        return GetSpellLevel(spellKind) > 0;
    }

    public int GetNextUpgradeLevel(SpellKind spellKind)
    {
        return GetSpellLevel(spellKind) + 1;
    }

    public int GetNextSpellUpgradeCost(SpellKind spellKind)
    {
        return GoldSetup.SpellUpgradeCost[spellKind].GetIntValue(GetNextUpgradeLevel(spellKind));
    }

    #endregion

    #region Hero

    public int CurrentHeroLevel
    {
        // An unknown hero reads as level 1, matching the start value SetupForCampaign writes.
        get { return HeroLevel.ContainsKey(HeroMonster) ? HeroLevel[HeroMonster].GetValue() : 1; }
    }

    public int CurrentSkillPoints
    {
        get { return SkillPoints.ContainsKey(HeroMonster) ? SkillPoints[HeroMonster].GetValue() : 0; }
    }

    /// <summary>
    /// Sets only the level; experience and skill points stay as they are.
    /// </summary>
    public void SetCurrentHeroLevel(int level)
    {
        HeroLevel[HeroMonster] = level;
    }

    public void SetCurrentHeroSkillLevel(SkillKind kind, int level)
    {
        CurrentHeroSkillLevel[kind] = level;
    }

    public IEnumerable<SkillKind> GetSkillsForUpgrade()
    {
        return Enum.GetValues(typeof(SkillKind)).Cast<SkillKind>();
    }

    /// <summary>
    /// Returns 1 plus the table value at level + addLevel + 1; addLevel lets a caller preview a
    /// higher level, so level 2 with addLevel 1 reads entry 4.
    /// </summary>
    public float GetSkillValue(SkillKind kind, int addLevel)
    {
        int level = CurrentHeroSkillLevel.ContainsKey(kind) ? CurrentHeroSkillLevel[kind].GetValue() : 0;
        return 1f + ExpSetup.Skills[kind].Value.GetValue(level + addLevel + 1);
    }

    public void UpgradeSkill(SkillKind kind)
    {
        int level = CurrentHeroSkillLevel.ContainsKey(kind) ? CurrentHeroSkillLevel[kind].GetValue() : 0;
        // Does nothing without a skill point or at the skill's maximum level.
        if (CurrentSkillPoints <= 0 || level >= ExpSetup.Skills[kind].MaxLevel)
        {
            return;
        }
        CurrentHeroSkillLevel[kind] = level + 1;
        // CurrentSkillPoints is read before this write, so the result is the old count minus one.
        SkillPoints[HeroMonster] = CurrentSkillPoints - 1;
        ChangedSinceServerSave = true;
        // The hero in play gets the skill at once.
        if (The.Players != null && The.Players.Local != null && The.Players.Local.session == this)
        {
            The.Players.Local.ApplyHeroSkills();
        }
    }

    public int CurrentHeroExp
    {
        get { return HeroExp.ContainsKey(HeroMonster) ? HeroExp[HeroMonster].GetValue() : 0; }
    }

    /// <summary>
    /// Experience as the Wisdom skill multiplies it.
    /// </summary>
    public void AddExp(int exp)
    {
        // The cast truncates: 10 exp with a multiplier of 1.25 adds 12.
        AddExpRaw((int)(exp * GetSkillValue(SkillKind.Wisdom, 0)));
    }

    /// <summary>
    /// The current hero's experience (ExpSetup): each level it reaches gives a skill point, and during a level opens the skill pick.
    /// </summary>
    public void AddExpRaw(int exp)
    {
        // Carries leftover experience across several level-ups in one call and stops at
        // MaxHeroLevel, where further experience just accumulates. With 100 needed at level 1 and
        // 150 at level 2, adding 300 to an empty level-1 hero ends at level 3 with 50 left and 2
        // new skill points.
        int total = CurrentHeroExp + exp;
        int level = CurrentHeroLevel;
        int levelsUp = 0;
        while (level < ExpSetup.MaxHeroLevel && total >= ExpSetup.ExpToNextLevel.GetIntValue(level))
        {
            total -= ExpSetup.ExpToNextLevel.GetIntValue(level);
            level++;
            levelsUp++;
        }
        HeroExp[HeroMonster] = total;
        HeroLevel[HeroMonster] = level;
        SkillPoints[HeroMonster] = CurrentSkillPoints + levelsUp;
        ChangedSinceServerSave = true;
        // The pick only opens during a running level that has not ended.
        if (levelsUp > 0 && The.gameLogic != null && !The.gameLogic.GameEnded)
        {
            The.gameLogic.gui.ShowSkillPick(this);
        }
    }

    public int GetLeftExpTillLevelup()
    {
        // Once the hero sits at MaxHeroLevel, where AddExpRaw keeps adding experience, this can go
        // below 0.
        return ExpSetup.ExpToNextLevel.GetIntValue(CurrentHeroLevel) - CurrentHeroExp;
    }

    public float GetDropMultiplier()
    {
        return GetSkillValue(SkillKind.Luck, 0);
    }

    #endregion

    #region Artifacts

    public Artifact CreateArtifact(ArtifactKind kind, int level, DateTime? expireDate = null)
    {
        return new Artifact(kind, level, expireDate);
    }

    public bool CanDropArtifact(ArtifactKind kind)
    {
        // Only one artifact of each kind may be owned.
        return !Artifacts.Any(a => a.ArtifactKind == kind);
    }

    public void CollectArtifact(Artifact artifact)
    {
        Artifacts.Add(artifact);
        ChangedSinceServerSave = true;
    }

    internal IEnumerable<Artifact> GetEquippedArtifacts()
    {
        // Indices outside Artifacts are skipped rather than throwing.
        return EquippedArtifacts.Where(i => i >= 0 && i < Artifacts.Count).Select(i => Artifacts[i]);
    }

    public bool IsEquipped(Artifact artifact)
    {
        return EquippedArtifacts.Contains(Artifacts.IndexOf(artifact));
    }

    public bool EquipArtifact(Artifact artifact)
    {
        int index = Artifacts.IndexOf(artifact);
        // Refuses artifacts not in the list, ones that cannot be equipped, and any whose slot is
        // already taken, so each slot holds at most one.
        if (index < 0 || !artifact.CanBeEquipped() || GetEquippedArtifacts().Any(a => a.GetSlot() == artifact.GetSlot()))
        {
            return false;
        }
        EquippedArtifacts.Add(index);
        ChangedSinceServerSave = true;
        return true;
    }

    public void UnequipArtifact(Artifact artifact)
    {
        // Removes one matching index and only flags a change if something was removed.
        if (EquippedArtifacts.Remove(Artifacts.IndexOf(artifact)))
        {
            ChangedSinceServerSave = true;
        }
    }

    #endregion

    #region Saving

    public static string SaveFileName(string suffix, RWMode mode)
    {
        // Read selects the description key and Write the save-data key; the suffix tells backups
        // apart from the live save, which uses an empty suffix.
        return (mode == RWMode.Read ? DescriptionKey : SaveKey) + suffix;
    }

    public static bool HasSave()
    {
        return PlayerPrefs.HasKey(SaveFileName(string.Empty, RWMode.Write));
    }

    public static bool IsValidSaveVersion(int format, out string newFormat)
    {
        newFormat = format.ToString();
        // Only the exact current version is accepted; newFormat just echoes the number as text.
        return format == GlobalSetup.CurrentSaveFormatVersion;
    }

    /// <summary>
    /// Deletes both the save and its description, then drops the in-memory copies held by Session
    /// so nothing stale is written back.
    /// </summary>
    public static void DeleteLocalProgress()
    {
        PlayerPrefs.DeleteKey(SaveFileName(string.Empty, RWMode.Write));
        PlayerPrefs.DeleteKey(SaveFileName(string.Empty, RWMode.Read));
        PlayerPrefs.Save();
        Session.Save = null;
        Session.sessionPlayer = null;
    }

    public static IEnumerable<string> GetSaveBackups()
    {
        string list = PlayerPrefs.GetString(BackupListKey, string.Empty);
        // Returned in write order, oldest first, since Backup appends new suffixes at the end.
        return list.Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
    }

    /// <summary>
    /// Copies a backup's save and description over the live keys and reloads the session from them;
    /// an empty or missing backup leaves everything unchanged.
    /// </summary>
    public static void RestoreBackup(string suffix)
    {
        string text = PlayerPrefs.GetString(SaveFileName(suffix, RWMode.Write), null);
        if (string.IsNullOrEmpty(text))
        {
            return;
        }
        PlayerPrefs.SetString(SaveFileName(string.Empty, RWMode.Write), text);
        PlayerPrefs.SetString(SaveFileName(string.Empty, RWMode.Read), PlayerPrefs.GetString(SaveFileName(suffix, RWMode.Read)));
        PlayerPrefs.Save();
        Session.Save = null;
        Session.sessionPlayer = null;
        Session.LoadSave();
    }

    public static string LoadDescription(string suffix)
    {
        return PlayerPrefs.GetString(SaveFileName(suffix, RWMode.Read), null);
    }

    internal static SessionPlayer LoadLocalProgress()
    {
        if (!HasSave())
        {
            return null;
        }
        // A save that exists but cannot be read is an error here, while having no save at all
        // returns null.
        var player = FromText(PlayerPrefs.GetString(SaveFileName(string.Empty, RWMode.Write)));
        if (player == null)
        {
            throw new InvalidSaveException("SaveIsBroken");
        }
        return player;
    }

    public static SessionPlayer LoadProgressFromBytes(string hash, byte[] bytes)
    {
        if (bytes == null || bytes.Length == 0)
        {
            return null;
        }
        // Accepts the stored text as it is, or as Base64 of it: if Encryption.IsDecrypted does not
        // recognize the raw text, the Base64-decoded form is used only when that one is
        // recognized.
        string text = Encoding.ASCII.GetString(bytes).Trim();
        if (!Encryption.IsDecrypted(text))
        {
            string plain = Encoding.ASCII.GetString(Convert.FromBase64String(text));
            if (Encryption.IsDecrypted(plain))
            {
                text = plain;
            }
        }
        var player = FromText(text);
        // A hash mismatch is only logged and the player is still returned; an empty hash or
        // "overwrite" skips the check.
        if (player != null && !string.IsNullOrEmpty(hash) && hash != "overwrite" && hash != Hash(text))
        {
            Debug.LogWarning("Save hash differs from " + hash);
        }
        return player;
    }

    /// <summary>
    /// Returns null on any decryption or parse exception, on null JSON and on a save from another
    /// format version, so callers need only a null check.
    /// </summary>
    private static SessionPlayer FromText(string text)
    {
        SessionPlayer player;
        try
        {
            string json = Encryption.AutoDecryptJson(text);
            player = json == null ? null : JsonReader.Deserialize<SessionPlayer>(json);
        }
        catch (Exception e)
        {
            // Text encrypted on another device decrypts to garbage that is no JSON.
            Debug.LogWarning("Save is broken: " + e.Message);
            return null;
        }
        string format;
        if (player == null || !IsValidSaveVersion(player.Version, out format))
        {
            return null;
        }
        return player;
    }

    private static void Backup(string text, string description)
    {
        // The UTC time to the millisecond serves as a unique, sortable suffix.
        string suffix = DateTime.UtcNow.ToString("yyyyMMddHHmmssfff");
        PlayerPrefs.SetString(SaveFileName(suffix, RWMode.Write), text);
        PlayerPrefs.SetString(SaveFileName(suffix, RWMode.Read), description ?? string.Empty);
        // Dropping an equal suffix first keeps the list free of duplicates if two backups land in
        // the same millisecond.
        var backups = GetSaveBackups().Where(b => b != suffix).ToList();
        backups.Add(suffix);
        // Trims from the front, where the oldest sit, until at most MaxBackups remain, deleting
        // both keys of each dropped backup.
        while (backups.Count > MaxBackups)
        {
            PlayerPrefs.DeleteKey(SaveFileName(backups[0], RWMode.Write));
            PlayerPrefs.DeleteKey(SaveFileName(backups[0], RWMode.Read));
            backups.RemoveAt(0);
        }
        PlayerPrefs.SetString(BackupListKey, string.Join(",", backups.ToArray()));
    }

    private static string Hash(string text)
    {
        return WWWRequestEncoder.ByteArrayToHexString(Encryption.Md5(text));
    }

    /// <summary>
    /// The hash is taken over the stored text after optional encryption, so it matches what
    /// LoadProgressFromBytes hashes. PlayerPrefs.Save runs even when local is false.
    /// </summary>
    public void SaveProgress(bool toServer, bool overwrite, bool local, bool backup, bool updateHash, bool force = false)
    {
        string json = JsonWriter.Serialize(this);
        string text = GlobalSetup.EncryptSave ? Encryption.Encrypt(json) : json;
        string description = GetPackedNiceDescription();
        string hash = Hash(text);
        if (local)
        {
            string previous = PlayerPrefs.GetString(SaveFileName(string.Empty, RWMode.Write), null);
            // Backs up the previous save only when asked and only when it differs, so repeated
            // saves of the same state create no backups.
            if ((backup || overwrite) && !string.IsNullOrEmpty(previous) && previous != text)
            {
                // The save this one replaces (a reset profile, another account's) stays restorable.
                Backup(previous, LoadDescription(string.Empty));
            }
            PlayerPrefs.SetString(SaveFileName(string.Empty, RWMode.Write), text);
            PlayerPrefs.SetString(SaveFileName(string.Empty, RWMode.Read), description);
        }
        PlayerPrefs.Save();
        if (updateHash && Session.IntegrationService != null)
        {
            Session.IntegrationService.SaveCurrentState(hash);
        }
        // A server upload needs a service and happens only when forced, overwriting, or when
        // something changed since the last upload; the flag is cleared afterwards.
        if (toServer && Session.IntegrationService != null && (force || overwrite || ChangedSinceServerSave))
        {
            Session.IntegrationService.SaveProgress(text, description, hash, overwrite, GlobalSetup.CurrentSaveFormatVersion);
            ChangedSinceServerSave = false;
        }
    }

    #endregion

    #region Descriptions

    public string GetPackedNiceDescription()
    {
        // Campaign, stars, gold and hero level joined by ';', which GetDescriptionFromText splits
        // back into four fields.
        return string.Format("{0};{1};{2};{3}", CurrentCampaign, GetTotalStarsEarnedAndBought(CurrentCampaign), CurrentGold, CurrentHeroLevel);
    }

    public static string[] GetDescriptionFromText(string text)
    {
        // Empty or null text yields an empty array rather than one empty field.
        return string.IsNullOrEmpty(text) ? new string[0] : text.Split(';');
    }

    public string GetNiceDescription(string[] description)
    {
        // Descriptions with fewer than four fields fall back to this player's current values.
        if (description.Length < 4)
        {
            description = GetDescriptionFromText(GetPackedNiceDescription());
        }
        return string.Format("{0}: {1} [star] {2} [gold] {3} {4}", Localization.Localize(description[0]), description[1], description[2], Localization.Localize("Level"), description[3]);
    }

    #endregion
}
