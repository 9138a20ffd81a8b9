using UnityEngine;

/// <summary>A master's soul link: its icon and the icon of the slaver linked to it (tapped to choose one).</summary>
public class UISoulLinkDetailPanel : MonoBehaviour
{
    public UITexture masterInfo;

    public UITexture slaverInfo;
}
