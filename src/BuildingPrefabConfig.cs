/*
 * Tags a prefab with the building kind it belongs to.
 */
using UnityEngine;

public class BuildingPrefabConfig : MonoBehaviour
{
	public BuildingKind BuildingKind;
}
