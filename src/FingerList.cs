using System.Collections.Generic;

/// <summary>The fingers on the screen, in the order they went down.</summary>
public class FingerList : List<Finger>
{
}
