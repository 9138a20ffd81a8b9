using Assets.Scripts.Common;
using PkgData;
using UnityEngine;

/// <summary>
/// A list of dungeons in the "where to get it" window: one row a dungeon under the grid, the row
/// named after the dungeon and its first child the button that enters it.
/// </summary>
public class UITeammateItemDungeonList : MonoBehaviour
{
    public UIGrid grid;

    /// <summary>Shows one row for each dungeon, in that order, in place of the rows shown.</summary>
    public void RefreshContent(ListView<DungeonInfo> dungeons)
    {
        if (grid == null)
        {
            return;
        }
        while (grid.transform.childCount > 0)
        {
            Transform old = grid.transform.GetChild(0);
            old.parent = null;
            Object.Destroy(old.gameObject);
        }
        for (int i = 0; i < dungeons.Count; i++)
        {
            DungeonInfo info = dungeons[i];
            GameObject row = new GameObject(StringHelper.BytesToString(info.szDisplayName));
            row.transform.parent = grid.transform;
            GameObject enterButton = new GameObject("EnterButton");
            enterButton.transform.parent = row.transform;
            ushort dungeonID = info.wID;
            UIEventListener.Get(enterButton).onClick = delegate(GameObject go)
            {
                MonoSingleton<DungeonMgr>.GetInstance().EnterDungeon(dungeonID, DungeonEnterType.NORMAL);
            };
        }
        grid.Reposition();
    }
}
