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

    /// <summary>count elements from index, as a new ListView.</summary>
    public new ListView<T> GetRange(int index, int count)
    {
        return new ListView<T>(base.GetRange(index, count));
    }

    /// <summary>count elements from index, as a new ListView of U (each element must be a U).</summary>
    public ListView<U> GetRange<U>(int index, int count) where U : T
    {
        ListView<U> range = new ListView<U>(count);
        for (int i = index; i < index + count; i++)
        {
            range.Add((U)this[i]);
        }
        return range;
    }
}
