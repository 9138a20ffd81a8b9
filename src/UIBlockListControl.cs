/*
 * Shows the player's block list as pooled rows with a count label, and redraws only when the list
 * is marked changed. Each initialization marks the list dirty and asks BlockManager for the block
 * list, then redraws when the request completes. BlockManager's change event is subscribed during
 * pre-initialization and removed on dispose. That event also marks the list dirty and redraws
 * while the control is active.
 */
using Assets.Scripts.Common;
using UnityEngine;

public class UIBlockListControl : UIBaseControl
{
    /// <summary>
    /// Pool ID returned by AddPrefab in Awake; InitItem uses it to take row instances.
    /// </summary>
    private int blockItemPrefabID;
    [System.NonSerialized]
    [HideInInspector]
    public string blockItemPrefab = "UIPrefabs/Friend/UIBlockListItem";
    public UIGridExtended blockList;
    public UIScrollView mScrollView;
    public UILabel blockNumLbl;
    /// <summary>
    /// Dirty flag. RefreshList does nothing while it is false and clears it as soon as it redraws.
    /// </summary>
    private bool isBlockChanged = true;

    protected override void OnPreInitialize()
    {
        BlockManager.GetInstance().onBlockdChanged += OnBlockChanged;
    }

	protected override void OnIntializeRepeat()
	{
        isBlockChanged = true;
        BlockManager.GetInstance().RequestBlockList(new EventDelegate(this.OnRequestDone));
	}

    private void Awake()
    {
        blockItemPrefabID = MonoSingleton<UIResourcesPool>.GetInstance().AddPrefab(blockItemPrefab, 1);
    }

    protected override void OnDispose()
    {
        BlockManager.GetInstance().onBlockdChanged -= OnBlockChanged;
    }

    protected override void OnControlEnable()
    {
    }

    public void ClearContent()
    {
        // The loop re-reads childCount, so it ends only because FreePrefab takes each child off
        // this transform.
        while(blockList.transform.childCount != 0)
        {
            MonoSingleton<UIResourcesPool>.GetInstance().FreePrefab(blockList.transform.GetChild(0).gameObject);
        }
    }
    public void RefreshContent()
    {
        RefreshList();
    }

    private void OnDisable()
    {
    }

    public void OnBlockChanged()
    {
        // Unity's overloaded null check lets a destroyed control that is still subscribed skip the
        // redraw.
        if(this == null || !active)
        {
            return;
        }
        isBlockChanged = true;
        RefreshList();
    }

    private void OnRequestDone()
    {
        RefreshList();
    }
    private void InitItem(Block block, int prefabID)
    {
        GameObject obj = MonoSingleton<UIResourcesPool>.GetInstance().GetPrefabInstance(prefabID, blockList.transform, true, true, true, true);
        if(null == obj)
        {
            return;
        }
        UIBlockListItem item = obj.GetComponent<UIBlockListItem>();
        if(item != null)
        {
            item.GetComponent<UIDragScrollView>().scrollView = mScrollView;
            item.RefreshContent(block);
        }
    }
    public void RefreshList()
    {
        if(!gameObject.activeSelf || !isBlockChanged)
        {
            return;
        }

        ClearContent();
        isBlockChanged = false;
        // The count is shown against a fixed cap of 50, for example "12/50".
        blockNumLbl.text = BlockManager.GetInstance().blockList.Count.ToString() + "/" + 50.ToString();

        ListView<Block> blocks = BlockManager.GetInstance().blockList;
        if(null != blocks)
        {
            for (int i = 0; i < blocks.Count; ++i)
            {
                InitItem(blocks[i], this.blockItemPrefabID);
            }
        }

        // Lays out all the rows once they have been added.
        blockList.Reposition();
    }

}
