/*
 * Fills a grid with pooled UIDeployTypeListItem instances, one for each deploy state. Init must
 * run first: it registers the item prefab with the pool once and caches the grid. While enabled,
 * the list listens for changes of the current deploy type and passes the new selection to every
 * child. Disabling or destroying the list removes that listener.
 */
using Assets.Scripts.Common;
using Deploy;
using System;
using System.Collections.Generic;
using UnityEngine;

[RequireComponent(typeof(UIPanel)), RequireComponent(typeof(UIGridExtended))]
public class UIDeployTypeList : MonoBehaviour
{
    private const int DEPLOY_PREFAB_NUM = 4;

    private int mPrefabID;

    private UIGridExtended mGridExtended;

    private bool mInited;

    private string mItemPrefabPath = "UIPrefabs/Hall/UIDeployTypeListItem";

    public void Init()
    {
        if (!this.mInited)
        {
            // The prefab is registered with a count of 4; mInited keeps repeated Init calls from
            // registering it again.
            this.mPrefabID = MonoSingleton<UIResourcesPool>.GetInstance().AddPrefab(this.mItemPrefabPath, 4u);
            this.mGridExtended = base.GetComponent<UIGridExtended>();
            this.mInited = true;
        }
    }

    private void OnEnable()
    {
        DeployModiferBase deployModiferBase = DeployModifer.Instance;
        deployModiferBase.OnCurDeployTypeChagne = (DeployModiferBase.CurDeployTypeChange)Delegate.Combine(deployModiferBase.OnCurDeployTypeChagne, new DeployModiferBase.CurDeployTypeChange(this.UpdateSel));
    }

    private void OnDisable()
    {
        this.UnregDelegete();
    }

    private void OnDestroy()
    {
        this.UnregDelegete();
    }

    private void UnregDelegete()
    {
        DeployModiferBase deployModiferBase = DeployModifer.Instance;
        // Delegate.Remove leaves the chain unchanged when the handler is absent, so running this
        // from both OnDisable and OnDestroy is harmless.
        deployModiferBase.OnCurDeployTypeChagne = (DeployModiferBase.CurDeployTypeChange)Delegate.Remove(deployModiferBase.OnCurDeployTypeChagne, new DeployModiferBase.CurDeployTypeChange(this.UpdateSel));
    }

    public void RefreshContent(DictionaryView<uint, DeployState> allDeployState)
    {
        // Always frees child 0. The loop ends only because each FreePrefab call takes that child
        // off this transform, so the count drops every time.
        while (base.transform.childCount != 0)
        {
            UIDeployTypeListItem listItem = base.transform.GetChild(0).gameObject.GetComponent<UIDeployTypeListItem>();
            if (listItem != null)
            {
                // Each item is flagged locked before it goes back to the pool.
                listItem.mLocked = true;
            }
            MonoSingleton<UIResourcesPool>.GetInstance().FreePrefab(base.transform.GetChild(0).gameObject);
        }
        DictionaryView<uint, DeployState>.Enumerator enumerator = allDeployState.GetEnumerator();
        // Each dictionary entry gets one unlocked item, in enumeration order. The grid is
        // repositioned once after all items are added.
        while (enumerator.MoveNext())
        {
            KeyValuePair<uint, DeployState> current = enumerator.Current;
            this.InitItem(current.Key, false);
        }
        this.mGridExtended.Reposition();
    }

    private void InitItem(uint type, bool locked)
    {
        // A null instance or a missing item component skips that type silently, so the list can
        // end up shorter than the dictionary.
        GameObject prefabInstance = MonoSingleton<UIResourcesPool>.GetInstance().GetPrefabInstance(this.mPrefabID, base.transform, true, true, true, true);
        if (prefabInstance == null)
        {
            return;
        }
        UIDeployTypeListItem listItem = prefabInstance.GetComponent<UIDeployTypeListItem>();
        if (listItem == null)
        {
            return;
        }
        listItem.RefreshContent(type, locked);
    }

    public void UpdateSel(uint selType)
    {
        for (int i = 0; i < base.transform.childCount; i++)
        {
            UIDeployTypeListItem listItem = base.transform.GetChild(i).gameObject.GetComponent<UIDeployTypeListItem>();
            if (listItem != null)
            {
                listItem.UpdateSel(selType);
            }
        }
    }
}
