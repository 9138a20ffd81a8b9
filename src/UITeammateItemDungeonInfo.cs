using UnityEngine;

/// <summary>The dungeon part of the "where to get it" window: the list of dungeons to go to.</summary>
public class UITeammateItemDungeonInfo : MonoBehaviour
{
    public UITeammateItemDungeonList normalList;
}
