/*
 * Root of the family store screen. It holds four sub-panels, gives each a back-reference to
 * itself, initialises them, and starts with only the main panel visible. The panels call back into
 * it to show or hide the records and distribution panels, and to swap between the main and manage
 * panels.
 */
using Assets.Scripts.Common;
using UnityEngine;


public class UIFamilyStoreControl : UIBaseControl {
    //store
    public UIFamilyStoreMainPanel mainPanel;

    //manage
    public UIFamilyStoreManagePanel managePanel;

    public UIFamilyStoreRecordsPanel recordsPanel;

    public UIFamilyStoreDisItemPanel disItemPanel;



    protected override void OnPreInitialize()
    {
        
    }

    protected override void OnInitialize()
    {
        // Back-references are set before any Init call, so each panel's Init and button handlers
        // can already reach rootControl.
        mainPanel.rootControl = this;
        managePanel.rootControl = this;
        recordsPanel.rootControl = this;
        disItemPanel.rootControl = this;

        mainPanel.Init();
        managePanel.Init();
        recordsPanel.Init();
        disItemPanel.Init();

        // Only the main panel starts active; the others appear later through the show/hide and
        // switch methods below.
        mainPanel.gameObject.SetActive(true);
        managePanel.gameObject.SetActive(false);
        recordsPanel.gameObject.SetActive(false);
        disItemPanel.gameObject.SetActive(false);

    }

    protected override void OnIntializeRepeat()
    {
        
    }

    public override void OnDestroy()
    {
        base.OnDestroy();

        mainPanel = null;
        managePanel = null;
        recordsPanel = null;
        disItemPanel = null;
    }

    public void ShowOrHiddenRecordsPanel(bool isShow)
    {
        recordsPanel.gameObject.SetActive(isShow);
    }

    /// <summary>
    /// When isShow is true, both disItem and disMember must be non-null, because RefrshDisInfo
    /// reads fields from each; when hiding, they are ignored.
    /// </summary>
    public void ShowOrHiddenDisItemPanel(bool isShow, FamilyStoreItem disItem = null, FamilyMemberInfo disMember = null)
    {
        // Activating first lets the panel's OnEnable reset the count; RefrshDisInfo then sets the
        // count and labels for the new item.
        disItemPanel.gameObject.SetActive(isShow);
        if(isShow)
        {
            disItemPanel.RefrshDisInfo(disItem, disMember);
        }
    }
    #region swtich manage-main
    public void SwitchToManagePanel()
    {
        mainPanel.gameObject.SetActive(false);
        managePanel.gameObject.SetActive(true);
    }

    public void SwitchToMainPanel()
    {
        managePanel.gameObject.SetActive(false);
        mainPanel.gameObject.SetActive(true);
    }

    #endregion

}
