/*
 * Fills a summon beast detail panel from mSource, which must be set beforehand because Refresh
 * reads it without a check. Ownership decides whether the level label or the unowned label shows.
 * The description and strengthen labels are optional and are filled only when assigned.
 */
using UnityEngine;
using Assets.Scripts.Common;

public class UISummonBeastBaseInfo : MonoBehaviour
{
    public int baseOffsetY = -5;
    public int baseHeight = 144;

    public int bottomHeight;
    public Transform offset;
    public Transform bottom;

    public UIClipSprite background;

    /// <summary>
    /// The beast shown by Refresh; protected, so subclasses set it.
    /// </summary>
    protected SummonBeast mSource;
    protected SummonBeast mTargetSummonBeast;

    public UILabel nameLabel;
    public UILabel descLabel;
    public UILabel strengthenLabel;
    public UIGridExtended skillList;
    public UITexture icon;
    public UILabel levelLabel;
    public UILabel unownLabel;

    public void Refresh()
    {
        nameLabel.text = mSource.name;
        if (MonoSingleton<SummonBeastManager>.GetInstance().HasSummonBeast(mSource.summonBeastId))
        {
            levelLabel.gameObject.SetActive(true);
            unownLabel.gameObject.SetActive(false);
            levelLabel.text = "Lv." + mSource.Level;
        }
        else
        {
            levelLabel.gameObject.SetActive(false);
            unownLabel.gameObject.SetActive(true);
        }
        icon.mainTexture = mSource.GetIconTextrue();
        if (null != descLabel)
        {
            descLabel.text = mSource.desc;
        }
        if (null != strengthenLabel)
        {
            uint _maxLevel = SummonBeastDataManager.GetInstance().GetSummonBeastMaxLevel(mSource.summonBeastId);
            // At max level the max-level text is shown; otherwise the remaining levels appear
            // inside NGUI color markup. For example, with max level 10 and level 7 the text shows
            // 3.
            if (_maxLevel == mSource.Level)
            {
                strengthenLabel.text = "已满级";
            }
            else
            {
                strengthenLabel.text = "满级还需强化[db4a01]" + 
                    (SummonBeastDataManager.GetInstance().GetSummonBeastMaxLevel (mSource.summonBeastId) - mSource.Level) + "[-]级";
            }
        }
        int childCount = skillList.transform.childCount;
        int skillCount = 0;

        for (int i = 0; i < childCount; i++)
        {
            if (skillList.transform.GetChild(i).gameObject.activeSelf)
            {
                skillCount++;
            }
        }
    }
}
