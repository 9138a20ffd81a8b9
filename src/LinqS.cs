using System.Collections.Generic;

/// <summary>Small list helpers used instead of System.Linq.</summary>
public static class LinqS
{
    /// <summary>The elements of source in a new array.</summary>
    public static T[] ToArray<T>(IEnumerable<T> source)
    {
        return new List<T>(source).ToArray();
    }

    /// <summary>The elements of source that match, in order, as a new list.</summary>
    public static ListView<T> FindAll<T>(ListView<T> source, System.Predicate<T> match)
    {
        ListView<T> found = new ListView<T>();
        for (int i = 0; i < source.Count; i++)
        {
            if (match(source[i]))
            {
                found.Add(source[i]);
            }
        }
        return found;
    }

    /// <summary>count elements of source from index, as a new list.</summary>
    public static ListView<T> GetRange<T>(ListView<T> source, int index, int count)
    {
        return source.GetRange(index, count);
    }
}
