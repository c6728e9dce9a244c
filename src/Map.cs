using System.Collections.Generic;

/// <summary>
/// A Dictionary subclass that adds nothing, so Map behaves exactly like Dictionary.
/// </summary>
public class Map<TKey, TValue> : Dictionary<TKey, TValue>
{
}
