using UnityEngine;

/// <summary>
/// A button with a red dot (tipSprite) that shows while extraFlag is set, e.g. the team button
/// while a team activity is open.
/// </summary>
public class UITipButton : MonoBehaviour
{
    public GameObject tipSprite;

    private bool mExtraFlag;

    public bool extraFlag
    {
        get { return mExtraFlag; }
        set
        {
            mExtraFlag = value;
            if (tipSprite != null)
            {
                tipSprite.SetActive(value);
            }
        }
    }
}
