using System.Collections.Generic;

/// <summary>
/// The dictionary the game keeps its object-keyed data in.
/// </summary>
public class DictionaryObjectView<TKey, TValue> : Dictionary<TKey, TValue>
{
}
