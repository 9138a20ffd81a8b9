using System;
using UnityEngine;

/// <summary>
/// One set-up camera view of the hall: where the camera goes when a screen asks for that view.
/// </summary>
[Serializable]
public class HallUIFocusCameraConfig
{
    /// <summary>The screens that turn the hall camera to a view of their own.</summary>
    public enum Type
    {
        PayShopSilver,
        PayShopGold,
        UIAvatarPanel,
    }

    public Type type;

    /// <summary>Where the camera goes (position and rotation).</summary>
    public Transform destination;
}
