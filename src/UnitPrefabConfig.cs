/*
 * Inspector data on a unit prefab: its monster kind and the sound pool played on spawn.
 */
using UnityEngine;

public class UnitPrefabConfig : MonoBehaviour
{
	public MonsterKind MonsterKind;
	public SoundPool SpawnSounds;
}
