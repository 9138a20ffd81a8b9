using System.Collections.Generic;

/// <summary>
/// The list the game keeps its data in.
/// </summary>
public class ListView<T> : List<T>
{
    public ListView()
    {
    }

    public ListView(int capacity) : base(capacity)
    {
    }

    public ListView(IEnumerable<T> collection) : base(collection)
    {
    }
}
