/*
 * Shows the store building's info panel. Awake fixes the building type and fills the content from
 * the family map manager's data. While enabled, the panel listens for the build-info response
 * event and refills the same content whenever it fires.
 */
using Assets.Scripts.Common;
using UnityEngine;
using PkgCS;


public class UIFamilyBuildingStoreInfo : UIFamilyBuildingBaseInfo
{
    private FamilyMapManager familyMapManager;

    protected override void Awake()
    {
        base.Awake();
        buildType = FAMILY_BUILD_TYPE_INDEX.FAMILY_BUILD_STORE;

        FamilyBuildBaseInfo bBaseInfo = FamilyMapManager.GetInstance().GetBuildingInfo(buildType);

        RefreshContent(bBaseInfo);


    }

    void OnEnable()
    {
        familyMapManager = FamilyMapManager.GetInstance();
        // Awake runs before OnEnable, so buildType is already set when the first response event
        // can arrive.
        familyMapManager.BuildInfoResEvent += new FamilyManagerVoidEvent(OnBuildInfoResEvent);
    }

    void OnDisable()
    {
        // Removing a newly built delegate works because delegates compare equal by target and
        // method; the check skips removal when no manager was stored.
        if(familyMapManager != null)
            familyMapManager.BuildInfoResEvent -= new FamilyManagerVoidEvent(OnBuildInfoResEvent);
    }

    public void OnBuildInfoResEvent()
    {
        FamilyBuildBaseInfo bBaseInfo = FamilyMapManager.GetInstance().GetBuildingInfo(buildType);
        RefreshContent(bBaseInfo);
    }

    public override void RefreshContent(FamilyBuildBaseInfo buildingBaseInfo)
    {
        base.RefreshContent(buildingBaseInfo);
    }
}
