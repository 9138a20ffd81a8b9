using System.Collections.Generic;

/// <summary>
/// The queue the game keeps its data in.
/// </summary>
public class QueueView<T> : Queue<T>
{
}
