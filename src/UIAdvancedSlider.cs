using UnityEngine;

/// <summary>
/// A bar showing a value within a range (e.g. a profession's attack on a scale of 0 to 100); the
/// value can glide to its new place.
/// </summary>
public class UIAdvancedSlider : MonoBehaviour
{
    /// <summary>Seconds a gliding change takes.</summary>
    public float duration = 0.3f;
    public UISlider slider;
    public UILabel valueLabel;

    private float mMin;
    private float mMax = 1f;
    private float mTarget;

    public void Initialize(float min, float max)
    {
        mMin = min;
        mMax = max;
        mTarget = 0f;
        slider.value = 0f;
    }

    /// <summary>Shows value; with tween the bar glides there, otherwise it jumps.</summary>
    public void Set(float value, bool tween)
    {
        mTarget = Mathf.InverseLerp(mMin, mMax, value);
        if (valueLabel != null)
        {
            valueLabel.text = value.ToString();
        }
        if (!tween)
        {
            slider.value = mTarget;
        }
    }

    private void Update()
    {
        if (slider.value != mTarget)
        {
            slider.value = Mathf.MoveTowards(slider.value, mTarget, Time.deltaTime / duration);
        }
    }
}
