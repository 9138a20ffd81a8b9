// Stand-in for NGUI's UISlider: keeps its value, between 0 and 1; nothing is drawn.
using UnityEngine;

public class UISlider : MonoBehaviour
{
    private float mValue = 1f;

    public float value
    {
        get { return mValue; }
        set { mValue = Mathf.Clamp01(value); }
    }
}
