/*
 * Shows the opening description of family creation, filled with the required member count and
 * creation time from FamilyConstDataManager, and raises onNextClick when the create button is
 * pressed.
 */
using Assets.Scripts.Common;
using UnityEngine;

public class UIFamilyCreateDesPanel : MonoBehaviour
{
    public delegate void NextDelegate();

    public UIEventListener createBtn;
    public UILabel description;

    public NextDelegate onNextClick;
    // Use this for initialization
    private void Start()
    {
        if (createBtn != null)
        {
            createBtn.onClick = OnNextHandler;
        }

        byte count = FamilyConstDataManager.GetInstance().createData.bSignMemberCount;
        ushort level = FamilyConstDataManager.GetInstance().createData.wSignMemberLevel;
        uint minutes = FamilyConstDataManager.GetInstance().createData.dwFamilyCreatingTime;
        // Integer division by 3600 drops any remainder, so a value of 7200 shows as 2 and 5000
        // shows as 1.
        uint hours = minutes/3600;

        if (description != null)
        {
            // The description uses only count and hours; the level read above is not passed in.
            description.text = Localization.instance.Get("FAMILY_HOW_TO_CREATE", count, hours); 
        }

    }

    private void OnNextHandler(GameObject go)
    {
        if (onNextClick != null)
        {
            onNextClick();
        }
    }
}
