using UnityEngine;

/// <summary>
/// Shows the player which way to slide (the hand over the slide area) and counts the slides made
/// on the area in that direction (0 left, 1 up, 2 right, 3 down); when the wanted number is made
/// it fires CompleteEvent once. A press and release without movement, as a tap gives, counts as a
/// slide the way shown. The hall's own slides are counted by the hall scene; there the control
/// only shows the way.
/// </summary>
public class UINewbieGuideSlideControl : UIBaseControl
{
    public delegate void SlideDelegate();

    public event SlideDelegate CompleteEvent;

    /// <summary>The area taking the slides.</summary>
    public GameObject slideArea;
    /// <summary>The hand that shows the way.</summary>
    public UISprite hand;

    private const float MIN_SLIDE = 20f;

    private uint mDirection;
    private uint mSlideCount;
    private uint mNeedCount = 1;
    private bool mComplete;
    private Vector3 mPressPosition;

    public uint direction
    {
        get { return mDirection; }
    }

    public uint slideCount
    {
        get { return mSlideCount; }
    }

    protected override void OnPreInitialize()
    {
        UIEventListener.Get(slideArea).onPress = OnSlidePress;
    }

    /// <summary>Shows the way and waits for count slides (at least one).</summary>
    public void StartSlide(uint slideDirection, uint count = 1)
    {
        mDirection = slideDirection;
        mNeedCount = count > 0 ? count : 1;
        mSlideCount = 0;
        mComplete = false;
        hand.spriteName = "NewbieGuideSlide" + slideDirection;
        hand.gameObject.SetActive(true);
    }

    /// <summary>Shows the way again for another slide.</summary>
    public void Reset()
    {
        mComplete = false;
        hand.gameObject.SetActive(true);
    }

    /// <summary>Stops counting and hides the hand.</summary>
    public void Complete()
    {
        mComplete = true;
        hand.gameObject.SetActive(false);
    }

    private void OnSlidePress(GameObject go, bool pressed)
    {
        if (pressed)
        {
            mPressPosition = Input.mousePosition;
            return;
        }
        if (mComplete || !IsSlideInDirection(Input.mousePosition - mPressPosition))
        {
            return;
        }
        mSlideCount++;
        if (mSlideCount >= mNeedCount)
        {
            mComplete = true;
            if (CompleteEvent != null)
            {
                CompleteEvent();
            }
        }
    }

    private bool IsSlideInDirection(Vector3 move)
    {
        if (Mathf.Abs(move.x) < MIN_SLIDE && Mathf.Abs(move.y) < MIN_SLIDE)
        {
            return true;
        }
        bool horizontal = Mathf.Abs(move.x) >= Mathf.Abs(move.y);
        switch (mDirection)
        {
            case 0:
                return horizontal && move.x < 0;
            case 1:
                return !horizontal && move.y > 0;
            case 2:
                return horizontal && move.x > 0;
            case 3:
                return !horizontal && move.y < 0;
            default:
                return true;
        }
    }
}
