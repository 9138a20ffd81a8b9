/*
 * Plays a timed versus intro before a grab fight, driven by elapsed time that Update counts once
 * Play has set bPlay. Play can come from the infoGrabStartPlay notification, from NormalPlay or
 * from the Test menu; each calls Reset, zeroes the clock and enables the control. Past 0.8 s the
 * two head icons slide in; when both finish, the VS tween plays, and its end starts the effects.
 * Past 2.7 s the masks move, and past 3.5 s StartFight switches to the grab result control.
 * Per-stage flags keep each stage to one run per play.
 */
using UnityEngine;
using Assets.Scripts.Common;

public class UISummonBeastGrabStart : UIBaseControl
{
    // 左侧头像UI动画
    public TweenPosition leftIconTween;
    // 右侧头像UI动画
    public TweenPosition rightIconTween;
    // 头像动画完成计数
    private int mTweenCompleteFlag;
    // vs动画
    public TweenScale vsTween;
    public GameObject vsEffect;
    // 上、下遮罩
    public TweenPosition leftTween;
    public TweenPosition rightTween;

    public GameObject leftGapGameObject;
    public GameObject rightGapGameObject;

    public GameObject originalModal;
    public GameObject leftModal;
    public GameObject rightModa;

    public GameObject leftName;
    public GameObject rightName;

    /// <summary>
    /// Captured once on the first Reset, before any slide, and used as each head tween's end point.
    /// </summary>
    private Vector3 originalLeftHeadPosition;
    private Vector3 originalRightHeadPosition;

    private bool mIsInit;

    public UILabel leftNameLabel;
    public UILabel rightNameLabel;
    public float vsStayTime = 1.5f;

    public UILabel countDownLabel;
    public float countDownDelayTime = 0.5f;
    private bool mStartCountDown;
    private float mCurrentCountDown;

    private bool mIsTest;

    private bool mHasStartCountDown;
    private float startFightDelayTime = 2.5f;

    private bool mHasStartFight;

    private float MAX_START_COUNT_DOWN_WAIT_TIME = 3.5f;
    private float MAX_START_FIGHT_WAIT_TIME = 3.5f;
    private float MAX_START_PLAY_WAIT_TIME = 0.8f;
    private float MAX_NEXT_WAIT_TIME = 2.7f;

    private bool mHasStartPlay;
    private bool mHasNext;

    /// <summary>
    /// Play sets this flag and nothing here clears it, so Update keeps counting after the last
    /// stage; the stage flags stop any repeats.
    /// </summary>
    private bool bPlay = false;

    /// <summary>
    /// A value of 0 makes the right head reuse the leader's icon; any other value builds a
    /// character just to read its icon.
    /// </summary>
    private uint characterResId = 0;
    public GameObject secondPaticle;
    public GameObject thirdPaticle;

    /// <summary>
    /// 当前运行时间
    /// </summary>
    private float mCurrentTime;

    private void Reset()
    {
        // Runs only once, so later Resets do not record positions that a played tween has already
        // moved.
        if (!mIsInit)
        {
            mIsInit = true;
            originalLeftHeadPosition = leftIconTween.transform.localPosition;
            originalRightHeadPosition = rightIconTween.transform.localPosition;
        }

        // Reset so the completion handler again needs both head tweens to finish before it starts
        // the VS tween.
        mTweenCompleteFlag = 0;
        // 上下遮罩归位
        leftTween.transform.localPosition = Vector3.zero;
        rightTween.transform.localPosition = Vector3.zero;
        leftTween.ResetToForward();
        rightTween.ResetToForward();

        float width = UIHallManager.GetInstance().uiCamera.pixelWidth;
        float scale = UIHallManager.GetInstance().scale;
        // Converts the camera's pixel width to UI units. For example, 1280 px at scale 2 gives
        // 640, so the heads start 320 units left and right of centre, offset by the parent's x.
        float outputWidth = width / scale;

        // 头像归位
        leftIconTween.from = new Vector3(-outputWidth / 2 - leftIconTween.transform.parent.localPosition.x, leftIconTween.transform.localPosition.y);
        leftIconTween.to = originalLeftHeadPosition;
        leftIconTween.ResetToForward();
        rightIconTween.from = new Vector3(outputWidth / 2 - rightIconTween.transform.parent.localPosition.x, rightIconTween.transform.localPosition.y);
        rightIconTween.to = originalRightHeadPosition;
        rightIconTween.ResetToForward();

        // 加载头像资源
        if (!mIsTest)
        {
            Character leaderCharacter = MonoSingleton<LeaderCharacterManager>.GetInstance().LeaderCharacter;
            if (null != leaderCharacter)
            {
                string characterName = leaderCharacter.name;
                leftIconTween.GetComponent<UITexture>().mainTexture = MonoSingleton<UIResourcesPool>.GetInstance().GetCutSceneHeadTexture(leaderCharacter.icon);
                leftNameLabel.text = characterName;
            }

            if (characterResId != 0)
            {
                Character character = MonoSingleton<CharacterManager>.GetInstance().CreateCharacter(characterResId, 1, 0, 1, null,1,0);
                if (null != character)
                {
                    rightIconTween.GetComponent<UITexture>().mainTexture = MonoSingleton<UIResourcesPool>.GetInstance().GetCutSceneHeadTexture(character.icon);
                }
            }
            else
            {
                Character character = MonoSingleton<LeaderCharacterManager>.GetInstance().LeaderCharacter;
                if (null != character)
                {
                    rightIconTween.GetComponent<UITexture>().mainTexture = MonoSingleton<UIResourcesPool>.GetInstance().GetCutSceneHeadTexture(character.icon);
                }
            }
            // Without a stored grab role name, the right label keeps whatever text it already had.
            if (MonoSingleton<SummonBeastManager>.GetInstance().grabRoleName != null)
            {
                rightNameLabel.text = MonoSingleton<SummonBeastManager>.GetInstance().grabRoleName;
            }

        }

        // 初始化vs动画缩放为0
        vsTween.transform.localScale = Vector3.zero;
        // The effects, gaps and names stay hidden until the tweens that reveal them finish.
        vsEffect.SetActive(false);
        leftGapGameObject.SetActive(false);
        rightGapGameObject.SetActive(false);

        // 设置遮罩图片
        originalModal.SetActive(true);
        leftModal.SetActive(false);
        rightModa.SetActive(false);

        leftName.SetActive(false);
        rightName.SetActive(false);

        countDownLabel.gameObject.SetActive(false);
        mStartCountDown = false;
        mHasStartCountDown = false;
        mHasStartFight = false;

        mHasStartPlay = false;
        mHasNext = false;

        mCurrentCountDown = 0;
        // The victory sound plays on every Reset, which means once per Play.
        Singleton<FMODSoundManager>.GetInstance().PlayOneShotSound(SoundEnum.UI_VICTORY);
    }

    [ContextMenu("Test")]
    public void Test()
    {
        // Test mode skips loading the heads and skips the switch in StartFight, so the object
        // stays alive for repeated runs.
        mIsTest = true;
        Play();
    }

    /// <summary>
    /// 注册播放通知
    /// </summary>
    protected override void OnPreInitialize()
    {
        // Registered before base pre-initialization; the notification's first parameter, if there
        // is one, becomes characterResId.
        RegisterNotification("infoGrabStartPlay", Play);
        base.OnPreInitialize();
    }
    private void Play(params object[] param)
    {
        if (param != null && param.Length > 0)
        {
            // The unboxing cast needs a boxed uint; a boxed int or any other type throws
            // InvalidCastException.
            characterResId = (uint)param[0];
        }
        Play();
    }

    public void NormalPlay(uint resId)
    {
        characterResId = resId;
        Play();
    }

    private void Play()
    {
        Reset(); 
         // The clock restarts after Reset, so the stage thresholds count from this Play.
         mCurrentTime = 0;
        controlEnabled = true;

        bPlay = true;
    }

    private void StartPlay()
    {
        if (!mHasStartPlay)
        {
            // Both tweens share one handler that counts completions, and the handler clears both
            // lists, so handlers do not pile up across plays.
            leftIconTween.onFinished.Add(new EventDelegate(HeadIconTweenCompleteHandler));
            leftIconTween.PlayForward();
            rightIconTween.onFinished.Add(new EventDelegate(HeadIconTweenCompleteHandler));
            rightIconTween.PlayForward();
            mHasStartPlay = true;
        }
    }

    private void HeadIconTweenCompleteHandler()
    {
        mTweenCompleteFlag++;
        // Only the second completion goes on, whichever tween ends first.
        if (mTweenCompleteFlag == 2)
        {
            leftIconTween.onFinished.Clear();
            rightIconTween.onFinished.Clear();
            // 头像到达指定位置，播放vs动画
            vsTween.onFinished.Add(new EventDelegate(VSTweenCompleteHandler));
            vsTween.ResetToForward();
            vsTween.PlayForward();

            leftName.SetActive(true);
            rightName.SetActive(true);
            ssLogger.Log("HeadIconTweenCompleteHandler");
        }
    }

    private void VSTweenCompleteHandler()
    {
        ssLogger.Log("VSTweenCompleteHandler");
        // Cleared at once, so a later VS play does not call this handler twice.
        vsTween.onFinished.Clear();
        vsEffect.SetActive(true);

        leftGapGameObject.SetActive(true);
        rightGapGameObject.SetActive(true);

        int childCount = vsEffect.transform.childCount;
        for (int i = 0; i < childCount; i++)
        {
            ParticleSystem particle = vsEffect.transform.GetChild(i).GetComponent<ParticleSystem>();
            if (particle != null)
            {
                // Calling Stop and then Play restarts each child particle system from its
                // beginning.
                particle.Stop();
                particle.Play();
            }
        }
        secondPaticle.SetActive(true);
        secondPaticle.particleSystem.Play();
        secondPaticle.transform.localScale = new Vector3(100.8f, 100.8f, 100.8f);

        // The third particle is started by a Scheduler timer of 1f rather than together with the
        // others.
        MonoSingleton<Scheduler>.GetInstance().AddTimer(1f, false, OnPlayEffect);
    }
    private void OnPlayEffect()
    {
        thirdPaticle.SetActive(true);
        thirdPaticle.particleSystem.Play();
    }

    /// <summary>
    /// 播放入场动画
    /// </summary>
    private void Next()
    {
        // Swaps the placeholder mask for the two real ones and plays both mask tweens forward from
        // their start.
        if (!mHasNext)
        {
            // 隐藏默认的遮罩
            originalModal.SetActive(false);
            // 激活实际遮罩
            leftModal.SetActive(true);
            rightModa.SetActive(true);

            // vs缩放重置
            vsTween.transform.localScale = Vector3.zero;

            // 屏幕上下遮罩向镜头移动，造成镜头拉近的效果
            leftTween.ResetToForward();
            leftTween.PlayForward();
            rightTween.ResetToForward();
            rightTween.PlayForward();
            mHasNext = true;
        }
    }

    /// <summary>
    /// 开始战斗
    /// </summary>
    private void StartFight()
    {
        if (!mHasStartFight)
        {
            if (!mIsTest)
            {
                // bMailGrab decides which control gives way, the hall mail tab or the grab panel;
                // both paths then enable the result control and unlock the screen.
                if (MonoSingleton<SummonBeastManager>.GetInstance().bMailGrab)
                {
                    MonoSingleton<UIHallManager>.GetInstance().hallMailTabControl.controlEnabled = false;
                    Singleton<UIHallManagerRegister>.GetInstance().summonBeastGrabResultControl.controlEnabled = true;
                }
                else
                {
                    Singleton<UIHallManagerRegister>.GetInstance().summonBeastGrabPanel.controlEnabled = false;
                    Singleton<UIHallManagerRegister>.GetInstance().summonBeastGrabResultControl.controlEnabled = true;
                }
                MonoSingleton<UICommonManager>.GetInstance().screenLockControl.UnlockScreen();
                // Destroying the intro object after the switch also ends its Update loop.
                Destroy(gameObject);
            }
            mHasStartFight = true;
        }
    }

    private void Update()
    {
        if (bPlay)
        {
            mCurrentTime += Time.deltaTime;
            // Stages fire by elapsed time, not by the order of these checks: a frame at 0.85 s
            // runs only StartPlay, one at 2.8 s runs Next, and one at 3.6 s runs StartFight.
            if (mCurrentTime > MAX_NEXT_WAIT_TIME && !mHasNext)
            {
                Next();
            }
            if (mCurrentTime > MAX_START_PLAY_WAIT_TIME && !mHasStartPlay)
            {
                StartPlay();
            }
            if (mCurrentTime > MAX_START_FIGHT_WAIT_TIME && !mHasStartFight)
            {

                StartFight();

            }
        }
    }

    private void End()
    {
        // 关闭本动画面板
        controlEnabled = false;
    }
}
