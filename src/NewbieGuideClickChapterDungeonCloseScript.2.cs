/*
 * Guide step that highlights the chapter dungeon close button. After the click it waits a short
 * delay before dispatching completion, because auto dispatch is turned off. ClickHandler sets the
 * flag and Update counts the delay.
 */
using UnityEngine;

public class NewbieGuideClickChapterDungeonCloseScript : NewbieGuideBaseScript
{
    /// <summary>
    /// This is the delay in seconds after the click; at 60 frames per second it is about 48 frames.
    /// </summary>
    private const float DELAY_TIME = 0.8f;
    private float mCurrentTime;
    private bool mIsClicked;

    public NewbieGuideClickChapterDungeonCloseScript()
    {
    }

    protected override void Initialize()
    {
        GameObject closeButton = Assets.Scripts.Common.MonoSingleton<UIHallManager>.GetInstance().dungeonControl.closeButton;
        if (null != closeButton)
        {
            base.SetClickRegion(closeButton);
            base.AddHighLightGameObject(closeButton, true);
            base.Initialize();
        }
        else
        {
            base.Error("NewbieGuideClickChapterDungeonCloseScript初始化失败，找不到关闭按钮");
        }
    }

    protected override void Update()
    {
        if (this.mIsClicked)
        {
            // Time is added only after the click. Once the total exceeds 0.8, for example after 49
            // frames of 1/60 s, DispatchCompleteEvent is called.
            this.mCurrentTime += Time.deltaTime;
            if (this.mCurrentTime > 0.8f)
            {
                base.DispatchCompleteEvent();
            }
        }
    }

    protected override void ClickHandler(GameObject go)
    {
        // The flag is set before the base handler runs, so the delay is measured from this click.
        this.mIsClicked = true;
        base.ClickHandler(go);
    }

    protected override bool IsDelegateAutoDispatchCompleteEvent()
    {
        return false;
    }

    protected override bool IsDelegateClickEvent()
    {
        return true;
    }

    protected override bool IsDelegateModalControl()
    {
        return true;
    }
}
