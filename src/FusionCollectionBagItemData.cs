using UnityEngine;
using Assets.Scripts.Common;
using PkgCS;

/// <summary>
/// 英雄融合 收藏进度
/// </summary>

public class FusionCollectionBagItemData
{
    public BaseGoods baseGoods;
    public uint selectCount;
}
