/*
 * Wraps a UIDeployTypeList: it initialises the list on Start and fills it from the deploy states
 * manager.
 */
using Assets.Scripts.Common;
using Deploy;

public class UIDeployTypeListControl : UIBaseControl
{
    public UIDeployTypeList mList;

    protected override void OnPreInitialize()
    {
    }

    protected override void OnInitialize()
    {
    }

    void OnDestroy()
    {

    }

    private void Start()
    {
        this.mList.Init();
        RefreshContent();
    }

    public void RefreshContent()
    {
        RefreshList();
    }

    public void RefreshList()
    {
        // Returns early when inactive. Once it hides itself for having no states, later calls do
        // nothing until something else activates it.
        if (!gameObject.activeSelf)
        {
            return;
        }
        DictionaryView<uint, DeployState> dictionaryView = MonoSingleton<DeployStateManager>.GetInstance().DeployStates;
        if (dictionaryView != null && dictionaryView.Count > 0)
        {
            base.gameObject.SetActive(true);
            this.mList.RefreshContent(dictionaryView);
            // The current deploy is used without a null check, so one must exist whenever states
            // do.
            this.mList.UpdateSel(MonoSingleton<DeployManager>.GetInstance().GetCurrentDeploy(true).mDeployType);
        }
        else
        {
            base.gameObject.SetActive(false);
        }
    }
}
