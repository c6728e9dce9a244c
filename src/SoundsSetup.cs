/*
 * Groups advisor sounds per race: each RacePrefabConfig bundles one SoundPool per game event, and
 * SoundsSetup exposes a serialized list of them for the inspector.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class RacePrefabConfig
{
    public Race race;
    public SoundPool ConstructionComplete,
        UpgradeComplete,
        BuildingDestroyed,
        CrystalDepleted,
        WoodDepleted,
        UnderAttack,
        ResearchComplete;

    /// <summary>
    /// Forwards the same language list to all seven pools, so every pool field must be assigned
    /// before this is called.
    /// </summary>
    public void SetLanguages(List<Language> languages)
    {
        ConstructionComplete.SetLanguages(languages);
        UpgradeComplete.SetLanguages(languages);
        BuildingDestroyed.SetLanguages(languages);
        CrystalDepleted.SetLanguages(languages);
        WoodDepleted.SetLanguages(languages);
        UnderAttack.SetLanguages(languages);
        ResearchComplete.SetLanguages(languages);
    }
}

public class SoundsSetup : MonoBehaviour {

    public List<RacePrefabConfig> Advisor;
}
