using UnityEngine;

/// <summary>
/// 家族地图移动数据结构
/// </summary>
public struct FamilyMapMove
{
    /// <summary>
    /// 角色ID
    /// </summary>
    public ulong roleId;

    /// <summary>
    /// 位置
    /// </summary>
    public Vector3 pos;

    /// <summary>
    /// 角度
    /// </summary>
    public Vector3 angle;
}
