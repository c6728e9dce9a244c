/*
 * Tags a prefab with the damage effect it belongs to.
 */
using UnityEngine;

public class DamageEffectPrefab : MonoBehaviour
{
	public DamageEffect DamageEffect;
}
