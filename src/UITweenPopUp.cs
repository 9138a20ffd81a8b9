using UnityEngine;

/// <summary>
/// Pop-up animation of a message box: Show grows it from nearly nothing to full size, Hide shrinks
/// it back, each over duration seconds. OnTweenComplete is raised when either finishes; the boxes
/// subscribe to it just before Hide to act once the box has shrunk.
/// </summary>
public class UITweenPopUp : MonoBehaviour
{
    public delegate void TweenCompleteDelegate();

    public event TweenCompleteDelegate OnTweenComplete;

    public float duration = 0.2f;

    private const float HiddenScale = 0.01f;

    private float mFrom = 1f;
    private float mTo = 1f;
    private float mElapsed = 0f;
    private bool mPlaying = false;
    private bool mHiding = false;

    /// <summary>True while Show or Hide is still running.</summary>
    public bool isPlaying
    {
        get { return mPlaying; }
    }

    /// <summary>True while Hide is running.</summary>
    public bool IsHiding
    {
        get { return mHiding; }
    }

    public void Show()
    {
        mHiding = false;
        Play(HiddenScale, 1f);
    }

    public void Hide()
    {
        mHiding = true;
        Play(1f, HiddenScale);
    }

    private void Play(float from, float to)
    {
        mFrom = from;
        mTo = to;
        mElapsed = 0f;
        mPlaying = true;
        transform.localScale = Vector3.one * from;
    }

    private void Update()
    {
        if (!mPlaying)
        {
            return;
        }
        mElapsed += Time.deltaTime;
        float factor = duration > 0f ? Mathf.Clamp01(mElapsed / duration) : 1f;
        transform.localScale = Vector3.one * Mathf.Lerp(mFrom, mTo, factor);
        if (factor >= 1f)
        {
            mPlaying = false;
            mHiding = false;
            if (OnTweenComplete != null)
            {
                OnTweenComplete();
            }
        }
    }
}
