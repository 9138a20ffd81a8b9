/*
 * A family building info panel fixed to the wings hall building type, with its usage lock cleared
 * on wake.
 */
using UnityEngine;
using Assets.Scripts.Common;
using PkgCS;

public class UIFamilyWingItemFusionBaseInfo : UIFamilyBuildingBaseInfo
{
    [HideInInspector]
    public bool buildingUsingLock;

    protected override void Awake()
    {
        base.Awake();

        buildType = FAMILY_BUILD_TYPE_INDEX.FAMILY_BUILD_INDEX_WINGS_HALL;

        buildingUsingLock = false;
    }
}
