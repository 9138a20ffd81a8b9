using System.Collections.Generic;
using Assets.Scripts.Common;

/// <summary>
/// The marketing analytics: each tracked event is recorded (the stand-in sends nothing).
/// </summary>
public class MetapsManager : MonoSingleton<MetapsManager>
{
    public List<string> trackedEvents = new List<string>();

    /// <summary>The first tap on the start screen.</summary>
    public void TrackTouchToStart()
    {
        Track("TouchToStart");
    }

    /// <summary>The account chose the class of its first role.</summary>
    public void TrackFirstCharacterChoice()
    {
        Track("FirstCharacterChoice");
    }

    /// <summary>The account's first role was created.</summary>
    public void TrackFirstCharacterCheck()
    {
        Track("FirstCharacterCheck");
    }

    private void Track(string eventName)
    {
        trackedEvents.Add(eventName);
        ssLogger.Log("Metaps " + eventName);
    }
}
