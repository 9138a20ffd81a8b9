/*
 * Scene component that, on Awake, copies its inspector-assigned map points, camera, boss object
 * and crystal particles into the TeamPveMapManager singleton. It then shows or hides the boss. The
 * boss appears once the number of opened summoning crystals reaches the count configured for the
 * selected boss.
 */
using UnityEngine;
using Assets.Scripts.Common;

public class TeamPveMapContent : MonoBehaviour
{
    //打坐点
    public Transform standPoint;

    //主角寻路点
    public Transform playerPoint;

    //起点
    public Transform startPoint;

    //中点
    public Transform midPoint;

    //怪物开始刷的点
    public Transform endPoint;

    public Transform[] npcPoints;

    public FixedFamilyMapCamera fixCamera;

    //BOSS类型
    public GameObject BossObj;

    //水晶采集点
    public GameObject[] particleShuiJing;

    //BOSS复活水晶
    public GameObject bossParticle;

    private void Awake()
    {
        MonoSingleton<TeamPveMapManager>.GetInstance().standPoint = this.standPoint;
        MonoSingleton<TeamPveMapManager>.GetInstance().playerPoint = this.playerPoint;
        MonoSingleton<TeamPveMapManager>.GetInstance().startPoint = this.startPoint;
        MonoSingleton<TeamPveMapManager>.GetInstance().midPoint = this.midPoint;
        MonoSingleton<TeamPveMapManager>.GetInstance().endPoint = this.endPoint;
        // Arrays are assigned by reference, so the manager and this component share the same array
        // instances.
        MonoSingleton<TeamPveMapManager>.GetInstance().npcPoints = npcPoints;
        MonoSingleton<TeamPveMapManager>.GetInstance().fixCamera = this.fixCamera;
        MonoSingleton<TeamPveMapManager>.GetInstance().bossGo = this.BossObj;
        MonoSingleton<TeamPveMapManager>.GetInstance().particleShuiJing = particleShuiJing;
        MonoSingleton<TeamPveMapManager>.GetInstance().bossParticel = bossParticle;

        int mTeamIndex = Singleton<TeamPVEManager>.GetInstance().mTeamPveIndex;
        int bossIndex = Singleton<TeamPVEManager>.GetInstance().mSelectBossIndex;
        // The current team PVE index and the selected boss index together pick the call ID that
        // keys the crystal requirement below.
        int callBossID = Singleton<TeamPveDataManager>.GetInstance().GetCallIDByIndex(mTeamIndex, bossIndex);
        //召唤水晶满足次数，出现BOSS
        if (Singleton<TeamPVEManager>.GetInstance().m_haveOpenCallShuiJing >= (ushort)Singleton<TeamPveDataManager>.GetInstance().GetCallShuiJingNum(callBossID))
        {
            // Example: with a required count of 3, an opened count of 3 or more activates the
            // boss, while 2 falls to the else branch.
            BossObj.SetActive(true);
        }
        else
        {
            // The boss is hidden explicitly, so its starting state in the scene has no effect once
            // Awake has run.
            BossObj.SetActive(false);
        }
    }
}
