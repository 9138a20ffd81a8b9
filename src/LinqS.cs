using System.Collections.Generic;

/// <summary>Small list helpers used instead of System.Linq.</summary>
public static class LinqS
{
    /// <summary>The elements of source in a new array.</summary>
    public static T[] ToArray<T>(IEnumerable<T> source)
    {
        return new List<T>(source).ToArray();
    }
}
