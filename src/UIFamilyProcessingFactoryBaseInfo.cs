/*
 * Building info panel set to the processing factory type, with buildingUsingLock cleared after
 * base setup.
 */
using UnityEngine;

/// <summary>
/// 家族加工厂基础面板脚本
/// </summary>
public class UIFamilyProcessingFactoryBaseInfo : UIFamilyBuildingBaseInfo
{
    [HideInInspector]
    public bool buildingUsingLock;

    protected override void Awake()
    {
        base.Awake();

        buildType = PkgCS.FAMILY_BUILD_TYPE_INDEX.PROCESSING_FACTORY;

        buildingUsingLock = false;
    }

}
