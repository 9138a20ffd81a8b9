/*
 * Family library panel: Awake tags the shared building info with the library build type, and Show
 * activates a hidden panel.
 */
using UnityEngine;
public class UIFamilyLibraryBaseInfo : UIFamilyBuildingBaseInfo
{
    protected override void Awake()
    {
        base.Awake();
        buildType = PkgCS.FAMILY_BUILD_TYPE_INDEX.FAMILY_LIBRARY;
    }

    public void Show()
    {
        if(!gameObject.activeSelf)
        {
            gameObject.SetActive(true);
        }
    }
}
