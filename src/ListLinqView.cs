using System.Collections.Generic;

/// <summary>A ListView the LinqS helpers are used on; it keeps its elements as a ListView does.</summary>
public class ListLinqView<T> : ListView<T>
{
    public ListLinqView()
    {
    }

    public ListLinqView(IEnumerable<T> collection) : base(collection)
    {
    }
}
