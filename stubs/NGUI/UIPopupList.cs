// Stand-in for NGUI's UIPopupList: a drop-down list; here only the chosen value the code reads
// and sets.
using UnityEngine;

public class UIPopupList : MonoBehaviour
{
    private string mValue;

    public string value
    {
        get { return mValue; }
        set { mValue = value; }
    }
}
