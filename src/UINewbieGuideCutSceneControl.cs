using UnityEngine;

/// <summary>
/// A cut scene of the guide: its pages are the Localization texts "NewbieGuideCutScene_ID_1",
/// "_2" ... (as many as have an entry), shown one at a time; a tap turns the page. After the last
/// page (at once when there is none) the control hides and fires CompleteEvent. Stop hides it
/// without firing.
/// </summary>
public class UINewbieGuideCutSceneControl : UIBaseControl
{
    public delegate void CutSceneDelegate();

    public event CutSceneDelegate CompleteEvent;

    /// <summary>The full-screen area a tap turns the page on.</summary>
    public GameObject nextButton;
    public UILabel textLabel;

    private uint mCutSceneId;
    private int mPage;
    private bool mPlaying;

    public bool isPlaying
    {
        get { return mPlaying; }
    }

    protected override void OnPreInitialize()
    {
        UIEventListener.Get(nextButton).onClick = OnNextClick;
    }

    /// <summary>Plays the cut scene of that id from its first page.</summary>
    public void Play(uint id)
    {
        mCutSceneId = id;
        mPage = 0;
        mPlaying = true;
        controlEnabled = true;
        ShowNextPage();
    }

    /// <summary>Ends the cut scene without completing it.</summary>
    public void Stop()
    {
        mPlaying = false;
        controlEnabled = false;
    }

    private void OnNextClick(GameObject go)
    {
        if (mPlaying)
        {
            ShowNextPage();
        }
    }

    private void ShowNextPage()
    {
        mPage++;
        string key = string.Format("NewbieGuideCutScene_{0}_{1}", mCutSceneId, mPage);
        string pageText = Localization.instance.Get(key);
        if (pageText != key)
        {
            textLabel.text = pageText;
            return;
        }
        mPlaying = false;
        controlEnabled = false;
        if (CompleteEvent != null)
        {
            CompleteEvent();
        }
    }
}
