/*
 * Shows one store record's description text in a label and drops the label reference on destroy.
 */
using UnityEngine;
using Assets.Scripts.Common;

public class UIFamilyStoreRecordItem : MonoBehaviour
{
    public UILabel recordDesLabel;

    public void InitWithRecordDes(string des)
    {
        recordDesLabel.text = des;
    }

    void OnDestroy()
    {
        recordDesLabel = null;
    }
}
