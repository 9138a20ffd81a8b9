/*
 * Deprecated step: Initialize only reports Error, so base.Initialize never runs.
 */
using UnityEngine;
using Assets.Scripts.Common;

///// <summary>
///// 在武魂界面上,关闭界面
///// </summary>
public class NewbieGuideClickTeammateTabbarCloseScript : NewbieGuideBaseScript
{
    protected override void Initialize()
    {
        Error("NewbieGuideClickTeammateTabbarCloseScript已弃用");
    }
}
