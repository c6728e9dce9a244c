/*
 * Per-category damage bonus values; Clone copies every entry into a fresh dictionary.
 */
using System.Collections.Generic;

public class DamageBonus : Dictionary<UnitCategory, float>
{
	public DamageBonus Clone()
	{
		var result = new DamageBonus();
		foreach (var pair in this)
			result.Add(pair.Key, pair.Value);
		return result;
	}
}
