using UnityEngine;

/// <summary>One place the guild hall camera can be brought to for a panel: which view, and where the camera goes.</summary>
public class FamilyHallUIFocusCameraConfig
{
    /// <summary>The views a panel can ask for.</summary>
    public enum Type
    {
        /// <summary>Facing the player's character where it stands.</summary>
        STANCE
    }

    public Type type;

    /// <summary>Tells apart several places of the same view.</summary>
    public int actionHelperIndex;

    /// <summary>Where the camera goes: its position and rotation.</summary>
    public Transform destination;
}
