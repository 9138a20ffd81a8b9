using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The guide's modal layer: a cover over the screen (dark when asked) that, when it blocks clicks,
/// takes the taps outside the step's region; the objects the step lights up; and the arrow on the
/// one it points at, kept on it every frame when the target moves with the camera. The region to
/// tap is lifted above the cover (a panel of higher depth than the layer's own) while it is shown.
/// </summary>
public class UINewbieGuideModalControl : UIBaseControl
{
    /// <summary>The full-screen cover that takes the taps outside the region.</summary>
    public GameObject modal;
    public GameObject blackBackground;
    public GameObject arrow;

    private GameObject mClickRegion;
    private GameObject mArrowTarget;
    private bool mFollowTarget;
    private List<GameObject> mHighLightList = new List<GameObject>();
    private UIPanel mLiftPanel;
    private bool mLiftAdded;
    private int mLiftDepth;

    /// <summary>The object the player is to tap, or null.</summary>
    public GameObject clickRegion
    {
        get { return mClickRegion; }
    }

    /// <summary>What the arrow points at, or null.</summary>
    public GameObject arrowTarget
    {
        get { return mArrowTarget; }
    }

    /// <summary>
    /// Shows the layer for a step: region is what is to be tapped, showBlack darkens the rest,
    /// disableClick lets the cover take the taps beside the region, followTarget keeps the arrow on
    /// a target that moves.
    /// </summary>
    public void Show(GameObject region, bool showBlack, bool disableClick, bool followTarget)
    {
        mClickRegion = region;
        Lift(region);
        mFollowTarget = followTarget;
        mHighLightList.Clear();
        mArrowTarget = null;
        controlEnabled = true;
        blackBackground.SetActive(showBlack);
        modal.SetActive(disableClick);
        arrow.SetActive(false);
    }

    /// <summary>Lights the object up; with showArrow the arrow moves onto it.</summary>
    public void AddHighLight(GameObject go, bool showArrow)
    {
        if (!mHighLightList.Contains(go))
        {
            mHighLightList.Add(go);
        }
        if (showArrow)
        {
            mArrowTarget = go;
            arrow.SetActive(true);
            arrow.transform.position = go.transform.position;
        }
    }

    /// <summary>Hides the layer and forgets the step's objects.</summary>
    public void Hide()
    {
        mHighLightList.Clear();
        mArrowTarget = null;
        mClickRegion = null;
        Lift(null);
        controlEnabled = false;
    }

    /// <summary>Puts the region lifted before back, then lifts region (null: none) above the layer's panel.</summary>
    private void Lift(GameObject region)
    {
        if (mLiftPanel != null)
        {
            if (mLiftAdded)
            {
                Object.DestroyImmediate(mLiftPanel);
            }
            else
            {
                mLiftPanel.depth = mLiftDepth;
            }
            mLiftPanel = null;
        }
        UIPanel own = GetComponent<UIPanel>();
        if (region == null || own == null)
        {
            return;
        }
        mLiftPanel = region.GetComponent<UIPanel>();
        mLiftAdded = mLiftPanel == null;
        if (mLiftAdded)
        {
            mLiftPanel = region.AddComponent<UIPanel>();
        }
        mLiftDepth = mLiftPanel.depth;
        mLiftPanel.depth = own.depth + 1;
    }

    private void LateUpdate()
    {
        if (mFollowTarget && mArrowTarget != null)
        {
            arrow.transform.position = mArrowTarget.transform.position;
        }
    }
}
