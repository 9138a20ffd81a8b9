/*
 * Deprecated step: Initialize only reports Error, so base.Initialize never runs.
 */
using UnityEngine;
using Assets.Scripts.Common;

///// <summary>
///// 在武魂界面上,点击强化tabbar将隐藏、显示、点击变阵将显示
///// </summary>
public class NewbieGuideClickTeammateTabbarScript : NewbieGuideBaseScript
{
    protected override void Initialize()
    {
        Error("NewbieGuideClickTeammateTabbarScript已弃用");
    }
}
