using DataCenter;
using UnityEngine;
using Assets.Scripts.Common;
using PkgCS;
using ProtoTable;

/// <summary>
/// 英雄融合 收藏进度
/// </summary>

public class FusionCollectionBagItemData
{
    public BaseGoods baseGoods;
    public uint selectCount;
}
