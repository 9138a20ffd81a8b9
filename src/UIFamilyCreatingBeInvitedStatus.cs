/*
 * Shows the status of a family that is still being created and that the player was invited to: its
 * name, creator, sign-ups against the required count, and time left. While enabled it refreshes
 * whenever FamilyManager raises FamilyBelongInfoResEvent. Update then redraws the countdown about
 * once a second and hides the object when the server time reaches the limit.
 */
using Assets.Scripts.Common;
using UnityEngine;

public class UIFamilyCreatingBeInvitedStatus : MonoBehaviour
{
    public UILabel creatorName;
    public UILabel familyName;
    public UILabel signNum;
    public UILabel createTimeLeft;

    FamilyManager familyManger;
    ulong myRoleId;
    /// <summary>
    /// Seconds gathered since the last countdown redraw.
    /// </summary>
    float timer = 0;
    /// <summary>
    /// Starts true, but Update does nothing until RefreshContent has stored belongInfo.
    /// </summary>
    bool timerEnable = true;
    FamilyBelongInfo belongInfo;

    private void Awake()
    {
        myRoleId = MonoSingleton<LeaderCharacterManager>.GetInstance().LeaderCharacter.mCode;
    }

    void OnEnable()
    {
        familyManger = FamilyManager.GetInstance();
        if (familyManger != null)
        {
            familyManger.FamilyBelongInfoResEvent += RefreshContent;
        }
    }

    void OnDisable()
    {
        if (familyManger != null)
        {
            familyManger.FamilyBelongInfoResEvent -= RefreshContent;
        }
    }
    /// <summary>
    /// 跟新 belong信息
    /// </summary>
    public void RefreshContent()
    {
        // If the manager has no belong info, the labels keep their old text and the timer flag is
        // left as it was.
        belongInfo = Assets.Scripts.Common.Singleton<FamilyManager>.GetInstance().belongInfo;
        if (belongInfo != null)
        {
            if (familyName != null)
            {
                familyName.text = belongInfo.familyName;
            }
            if (createTimeLeft != null)
            {
                createTimeLeft.text = StringHelper.GetFormatEndTime(belongInfo.limitTime, false);
            }
            if (signNum != null)
            {
                signNum.text = string.Format("{0}/{1}", belongInfo.signCount, belongInfo.needSignCount);

            }
            if (creatorName != null)
            {
                creatorName.text = belongInfo.ownerRoleName;
            }

            // The countdown runs only while the limit is still ahead of the server's current time.
            timerEnable = belongInfo.limitTime > HeartBeat.Instance.CurrentServerLocalSec;
        }

        
    }

    private void Update()
    {
        if (timerEnable && belongInfo != null)
        {
            timer += Time.deltaTime;
            // The timer resets to 0 instead of subtracting one second, so each tick lands a little
            // after a full second.
            if (timer > 1)
            {
                timer = 0;
                if (belongInfo.limitTime > HeartBeat.Instance.CurrentServerLocalSec)
                {
                    if (createTimeLeft != null)
                    {
                        createTimeLeft.text = StringHelper.GetFormatEndTime(belongInfo.limitTime, false);
                    }
                }else{
                   timerEnable = false;
                    //可以直接把子隐藏掉
                   gameObject.SetActive(false);
                }   
            }
        }
    }
}
