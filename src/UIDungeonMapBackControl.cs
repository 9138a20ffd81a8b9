using UnityEngine;

/// <summary>
/// The dungeon map behind the dungeon screens: the chapter shown and its dungeon items (each
/// known by its chapter and dungeon id). A tap on an item goes to onChapterItemClick.
/// </summary>
public class UIDungeonMapBackControl : UIBaseControl
{
    public GameObject[] chapterItems = new GameObject[0];

    /// <summary>The chapter and the dungeon id of each item.</summary>
    public uint[] itemChapters = new uint[0];
    public uint[] itemDungeonIDs = new uint[0];

    /// <summary>Run with the tapped item; the hall manager opens that dungeon.</summary>
    public UIEventListener.VoidDelegate onChapterItemClick;

    private uint mCurrentChapter = 1;

    /// <summary>The chapter the map shows.</summary>
    public uint CurrentChapter
    {
        get { return mCurrentChapter; }
        set
        {
            mCurrentChapter = value;
            for (int i = 0; i < chapterItems.Length && i < itemChapters.Length; i++)
            {
                if (chapterItems[i] != null)
                {
                    chapterItems[i].SetActive(itemChapters[i] == value);
                }
            }
        }
    }

    protected override void OnPreInitialize()
    {
        for (int i = 0; i < chapterItems.Length; i++)
        {
            if (chapterItems[i] != null)
            {
                UIEventListener.Get(chapterItems[i]).onClick = ItemClickHandler;
            }
        }
    }

    /// <summary>The item of that chapter and dungeon (null when the map has none).</summary>
    public GameObject GetChapterItem(uint chapter, uint dungeonID)
    {
        for (int i = 0; i < chapterItems.Length && i < itemChapters.Length && i < itemDungeonIDs.Length; i++)
        {
            if (itemChapters[i] == chapter && itemDungeonIDs[i] == dungeonID)
            {
                return chapterItems[i];
            }
        }
        return null;
    }

    private void ItemClickHandler(GameObject go)
    {
        if (onChapterItemClick != null)
        {
            onChapterItemClick(go);
        }
    }
}
