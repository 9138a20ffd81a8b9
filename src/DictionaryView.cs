using System.Collections.Generic;

/// <summary>
/// The dictionary the game keeps its data in.
/// </summary>
public class DictionaryView<TKey, TValue> : Dictionary<TKey, TValue>
{
}
