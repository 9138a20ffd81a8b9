/*
 * Initialize only calls Error and never runs base setup, so the step does nothing else.
 */
using UnityEngine;
using Assets.Scripts.Common;

public class NewbieGuideClickSummonBeastDetailTabListItemScript : NewbieGuideBaseScript
{
    protected override void Initialize()
    {
        Error("NewbieGuideClickSummonBeastDetailTabListItemScript已弃用");
    }
}
