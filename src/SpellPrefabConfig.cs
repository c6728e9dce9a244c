/*
 * Component on a spell prefab recording which SpellKind it belongs to.
 */
using UnityEngine;

public class SpellPrefabConfig : MonoBehaviour
{
	public SpellKind SpellKind;
}
