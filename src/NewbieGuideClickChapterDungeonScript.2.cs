/*
 * Guide step that highlights a chapter item on the dungeon map back control, chosen by Param[0]
 * and Param[1]. Initialize checks the welcome control against the current chapter. If the check is
 * false, it highlights the item right away. Otherwise Update waits until the welcome control is
 * disabled and then does the same setup.
 */
using UnityEngine;

public class NewbieGuideClickChapterDungeonScript : NewbieGuideBaseScript
{
    /// <summary>
    /// Set once in Initialize; when true, Update takes over the setup.
    /// </summary>
    private bool hasWelcome;

    public NewbieGuideClickChapterDungeonScript()
    {
    }

    protected override void Initialize()
    {
        this.hasWelcome = Assets.Scripts.Common.MonoSingleton<UIHallManager>.GetInstance().dungeonAreaWelcomeControl.Check((int) Assets.Scripts.Common.MonoSingleton<UIHallManager>.GetInstance().dungeonMapBackControl.CurrentChapter);
        if (!this.hasWelcome)
        {
            GameObject chapterItem = Assets.Scripts.Common.MonoSingleton<UIHallManager>.GetInstance().dungeonMapBackControl.GetChapterItem((uint) base.currentConf.Param[0], (uint) base.currentConf.Param[1]);
            if (null != chapterItem)
            {
                // The click region is the object holding the first BoxCollider found, which may be
                // the item itself or a child. The highlight covers the whole chapter item.
                base.SetClickRegion(chapterItem.GetComponentInChildren<BoxCollider>().gameObject);
                base.AddHighLightGameObject(chapterItem, true);
                base.Initialize();
            }
        }
    }

    protected override void Update()
    {
        // Runs only while the welcome control is disabled and the step is still uninitialized. A
        // null item is retried on the next frame.
        if ((this.hasWelcome && !base.isInitialize) && !Assets.Scripts.Common.MonoSingleton<UIHallManager>.GetInstance().dungeonAreaWelcomeControl.controlEnabled)
        {
            GameObject chapterItem = Assets.Scripts.Common.MonoSingleton<UIHallManager>.GetInstance().dungeonMapBackControl.GetChapterItem((uint) base.currentConf.Param[0], (uint) base.currentConf.Param[1]);
            if (null != chapterItem)
            {
                base.SetClickRegion(chapterItem.GetComponentInChildren<BoxCollider>().gameObject);
                base.AddHighLightGameObject(chapterItem, true);
                base.Initialize();
            }
        }
    }

    /// <summary>
    /// Returns false so that the wait on the welcome control is not cut short by the timeout check.
    /// </summary>
    protected override bool IsDelegateCheckTimeOut()
    {
        return false;
    }

    protected override bool CheckPram(uint[] param)
    {
        if (param.Length == 1)
        {
            // Accepts when Param[0] is 0 or when Param[1] equals the incoming value. For example,
            // Param {1, 3} accepts {3} and rejects {4}, while Param {0, 3} accepts both.
            if ((base.currentConf.Param[1] != param[0]) && (base.currentConf.Param[0] != 0))
            {
                return false;
            }
            return true;
        }
        // Any array length other than one fails, and the error is logged only when the Boot print
        // flag is set.
        if (Assets.Scripts.Common.MonoSingleton<Boot>.GetInstance().bPrintLog)
        {
            ssLogger.LogError(string.Format("{0}CheckPram参数错误", base.logTitle));
        }
        return false;
    }

    protected override bool IsDelegateModalControl()
    {
        return true;
    }
}
