/*
 * Returns to the family map through FamilyMapManager.ReturnFamily with the given view type, then
 * destroys the object carrying this script.
 */
using Assets.Scripts.Common;
using UnityEngine;

/// <summary>
/// 添加这个脚本到按钮上，然后将按钮ClickMe事件设置为本脚本的Switch函数，提供给tween切换地图使用
/// </summary>
public class UIFamilyReturnMapHelper : MonoBehaviour, IBackToFamilyMap
{
    public void Switch(UIFamilyManagerViewType type)
    {
        MonoSingleton<FamilyMapManager>.GetInstance().ReturnFamily(type);
        Destroy(gameObject);
    }
}
