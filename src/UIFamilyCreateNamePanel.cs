/*
 * The family-name step. It checks the typed name and passes it on through onNextClick, or goes
 * back to the cost step through onPrevBtnClick.
 */
using Assets.Scripts.Common;
using UnityEngine;

public class UIFamilyCreateNamePanel : MonoBehaviour
{
    public delegate void CreateNameEvent(string name);
    public delegate void PrevBtnDelegate(FamilyCreatePanelType type);
    public UIInput familyName;
    public UIEventListener createBtn;
    public UIEventListener PrevBtn;
    public CreateNameEvent onNextClick;
    public PrevBtnDelegate onPrevBtnClick;
    private void Awake()
    {
        if (createBtn != null)
        {
            createBtn.onClick = OnCreateFamilyHandler;
        }

        if (PrevBtn != null)
        {
            PrevBtn.onClick = OnPrevHandler;
        }
    }


    void OnCreateFamilyHandler(GameObject go)
    {
        // The null check comes first, so Trim never runs on a null value. A name of only spaces is
        // rejected with the same error tip as an empty one.
        if (string.IsNullOrEmpty(familyName.value) || string.IsNullOrEmpty(familyName.value.Trim()))
        {
            string str = Localization.instance.Get("UIChooseRoleControlNameError3");
            MonoSingleton<UICommonManager>.GetInstance().bubbleLoopTipsControl.ShowTips(str, null);
            return;
        }

        if (onNextClick != null)
        {
            // The name is passed on trimmed, so "  abc " arrives as "abc".
            onNextClick(familyName.value.Trim());
        }
    }

    void OnPrevHandler(GameObject go)
    {
        if (onPrevBtnClick != null)
        {
            onPrevBtnClick(FamilyCreatePanelType.Cost);
        }
    }
}
