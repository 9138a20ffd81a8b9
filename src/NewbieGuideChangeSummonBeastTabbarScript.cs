/// <summary>
/// Picks an owned summon beast material ID: the summon material ID when Param[0] is 0, and the
/// upgrade material ID for any other value. It stores that ID in the static newbieGuideSelectedID
/// of both summon beast info controls, then completes at once.
/// </summary>
public class NewbieGuideChangeSummonBeastTabbarScript : NewbieGuideBaseScript
{
    protected override void Initialize()
    {
        uint newbieGuideSelectedID = 0u;
        if (base.currentConf.Param[0] == 0)
        {
            newbieGuideSelectedID = NewbieGuideCheckTriggerConditionUtil.GetOwnSummonBeastSummonMaterialID();
        }
        else
        {
            newbieGuideSelectedID = NewbieGuideCheckTriggerConditionUtil.GetOwnSummonBeastUpgradeMaterialID();
        }
        UISummonBeastInfoTabControl.newbieGuideSelectedID = newbieGuideSelectedID;
        UISummonBeastInfoCommonControl.newbieGuideSelectedID = newbieGuideSelectedID;
        base.Initialize();
        base.CompleteHandler();
    }
}
