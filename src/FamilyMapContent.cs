/*
 * Hands this scene's inspector-assigned anchors, effect systems, NPC points and fixed camera to
 * the FamilyMapManager singleton as soon as the object wakes. The manager can then use the scene's
 * layout without searching for it. In a check-version build, it also hides one NPC point.
 */
using UnityEngine;

public class FamilyMapContent : MonoBehaviour
{
    public Transform standPoint;
    public Transform focusPoint;

    public ParticleSystem fwingLevelUpEffect;
    public ParticleSystem fwingQualityUpEffect;

    public Transform playerPoint;
    public Transform startPoint;
    public Transform midPoint;
    public Transform endPoint;
    public Transform[] npcPoints;
    public FixedFamilyMapCamera fixCamera;

    void Awake()
    {
        // Done in Awake, so the manager holds these references before any Start call in the same
        // scene load. Unassigned inspector fields are passed on as null.
        Assets.Scripts.Common.MonoSingleton<FamilyMapManager>.GetInstance().standPoint = standPoint;
        Assets.Scripts.Common.MonoSingleton<FamilyMapManager>.GetInstance().focusPoint = focusPoint;
        Assets.Scripts.Common.MonoSingleton<FamilyMapManager>.GetInstance().fwingLevelUpEffect = fwingLevelUpEffect;
        Assets.Scripts.Common.MonoSingleton<FamilyMapManager>.GetInstance().fwingQualityUpEffect = fwingQualityUpEffect;
        Assets.Scripts.Common.MonoSingleton<FamilyMapManager>.GetInstance().playerPoint = playerPoint;
        Assets.Scripts.Common.MonoSingleton<FamilyMapManager>.GetInstance().startPoint = startPoint;
        Assets.Scripts.Common.MonoSingleton<FamilyMapManager>.GetInstance().midPoint = midPoint;
        Assets.Scripts.Common.MonoSingleton<FamilyMapManager>.GetInstance().endPoint = endPoint;
        Assets.Scripts.Common.MonoSingleton<FamilyMapManager>.GetInstance().npcPoints = npcPoints;
        Assets.Scripts.Common.MonoSingleton<FamilyMapManager>.GetInstance().fixCamera = fixCamera;

        // When TdirManager.IsIOSCheckVersion is true, the fifth NPC point (index 4) is
        // deactivated, which also hides its children. The Length > 4 test keeps the index in range
        // for arrays of four or fewer.
        if (TdirManager.IsIOSCheckVersion && npcPoints != null && npcPoints.Length > 4)
        {
            Transform doraTransform = npcPoints[4];
            // A null entry at that slot is skipped.
            if (doraTransform != null)
            {
                doraTransform.gameObject.SetActive(false);
            }
        }
    }
}
