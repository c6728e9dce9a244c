/*
 * Scene component grouping prefab lists by category; PrefabLibrary.Add copies its spell, building,
 * monster, effect, face, popup and music lists into static lookup tables.
 */
using UnityEngine;
using System.Collections.Generic;

public class PrefabConfig : MonoBehaviour
{
    public List<SpellPrefabConfig> Spells;
    public List<BuildingPrefabConfig> Buildings;
    public List<UnitPrefabConfig> Monsters;
    public List<DamageEffectPrefab> DamageEffects;
    public List<Texture2D> DialogFaces;
    public List<IngamePopup> Popups;
    public List<MusicConfig> MusicTracks;
    public Transform UI_Root;
}
