/*
 * Shows the progress of one upgrade with level labels, a progress bar and a countdown, and
 * forwards cancel and speed-up clicks along with the stored skill id. RefreshContent sets the
 * remaining and total seconds and records the current server second. Update then subtracts however
 * many server seconds have passed since the last recorded one, so pauses or slow frames are caught
 * up in a single step.
 */
using UnityEngine;
using Assets.Scripts.Common;

// 书房和练功房界面的升级显示
public class UIFamilyUpgradePanel : MonoBehaviour
{
    // Delegates
    public delegate void BtnClickDelegate(uint id);

    // Serialize field
    public UIEventListener cancelBtn;
    public UIEventListener quickenBtn;
    private uint _type;
    private uint _skillId;

    public UILabel LeftLevelLabel;
    public UILabel RightLevelLabel;
    private uint _timeLeft;
    private uint _timeConsuming;
    /// <summary>
    /// ulong.MaxValue marks that no server second has been recorded yet; the first Update then
    /// adopts the current second without subtracting anything.
    /// </summary>
    ulong _lastTimeSec = ulong.MaxValue;

    // public
    public UISliderDouble processBar;
    public UILabel countDownLabel;
    public BtnClickDelegate cancelBtnClickDelegate;
    public BtnClickDelegate quickenBtnClickDelegate;

    public uint timeLeft
    {
        get 
        { 
            return _timeLeft; 
        }
    }

    // Member function
    void Awake()
    {
        cancelBtn.onClick = CancelBtnClick;
        quickenBtn.onClick = QuickenBtnClick;

        processBar.sliderFore.fillAmount = 0;
    }

    void CancelBtnClick(GameObject go)
    {
        if (cancelBtnClickDelegate != null)
        {
            cancelBtnClickDelegate(_skillId);
        }
    }

    void QuickenBtnClick(GameObject go)
    {
        if (quickenBtnClickDelegate != null)
        {
            quickenBtnClickDelegate(_skillId);
        }
    }

    /// <summary>
    /// RefreshContent overwrites _skillId with its own argument, which defaults to uint.MaxValue,
    /// so a SetSkillId call made before it is lost.
    /// </summary>
    public void SetSkillId(uint skillId)
    {
        _skillId = skillId;
    }

    /// <summary>
    ///  刷新界面
    /// </summary>
    /// <param name="timeLeft">剩余时间</param>
    /// <param name="timeConsuming">总耗时</param>
    public void RefreshContent(uint type, uint currentLevel, uint gradeLevel, uint timeLeft, uint timeConsuming, uint skillId = uint.MaxValue)
    {
        if (LeftLevelLabel != null)
        {
            LeftLevelLabel.text = "Lv." + currentLevel.ToString();
        }
        if (RightLevelLabel != null)
        {
            RightLevelLabel.text = "Lv." + gradeLevel.ToString();
        }
        countDownLabel.text = timeLeft.ToString(); 

        _timeLeft = timeLeft;
        _type = type;
        _skillId = skillId;
        _timeConsuming = timeConsuming;

        if (_timeConsuming != 0)
        {
            processBar.sliderFore.fillAmount = ((float)_timeConsuming - (float)_timeLeft) / _timeConsuming;
        }
        else
        {
            processBar.sliderFore.fillAmount = 1;
        }
        countDownLabel.text = StringHelper.GetLeftTimeString(_timeLeft);

        _lastTimeSec = HeartBeat.Instance.CurrentServerSec;
    }

    void Update()
    {
        ulong timeSec = HeartBeat.Instance.CurrentServerSec;
        if (_lastTimeSec == ulong.MaxValue)
        {
            _lastTimeSec = timeSec;
        }
        if (timeSec != _lastTimeSec)
        {
            // Subtracts the elapsed seconds, floored at zero: with 100 left and the clock moving
            // from 5000 to 5003, 97 remain, while a 150-second jump leaves 0.
            if (_timeLeft > (uint)(timeSec - _lastTimeSec))
            {
                _timeLeft -= (uint)(timeSec - _lastTimeSec);
            }
            else 
            {
                _timeLeft= 0;
            }
            if (_timeConsuming != 0)
            {
                // Clamp01 keeps the fill within 0..1, and a zero total shows a full bar.
                processBar.sliderFore.fillAmount = Mathf.Clamp01((float)(_timeConsuming - _timeLeft) / _timeConsuming);
            }
            else
            {
                processBar.sliderFore.fillAmount = 1;
            }
            string oldContent = countDownLabel.text;
            string newContent = StringHelper.GetLeftTimeString(_timeLeft);
            // The label is reassigned only when the formatted text changes.
            if (newContent != oldContent)
            {
                countDownLabel.text = newContent;
            }
            _lastTimeSec = timeSec;
        }
    }
}
