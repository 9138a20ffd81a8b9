/*
 * Step that asks the current arena instance for a challenge player refresh and completes when
 * onChallengeArenaPlayerChanged fires.
 */
using Assets.Scripts.Common;

/// <summary>
/// 刷新竞技场NPC
/// </summary>
public class NewbieGuideRefreshArenaNPCScript : NewbieGuideBaseScript
{
    protected override void Initialize()
    {
        ArenaMgrBase inst = Singleton<ArenaMgrHolder>.GetInstance().GetCurInst();
        // The handler is hooked before the request is sent, so a quick response is not missed.
        inst.onChallengeArenaPlayerChanged += RefreshComplete;

        inst.RequestChallengeArenaPlayerInfo(true, true);

        base.Initialize();
    }

    /// <summary>
    /// Sets isIgnoreNextRefresh on the current arena instance, unhooks the handler, and then
    /// completes.
    /// </summary>
    void RefreshComplete()
    {
        //协议中该操作是默认返回成功的，所以这里会有问题
        Singleton<ArenaMgrHolder>.GetInstance().GetCurInst().isIgnoreNextRefresh = true;
        ForceClear();
        CompleteHandler();
    }

    /// <summary>
    /// Unhooks the handler from whichever arena instance GetCurInst returns at the time of the
    /// call.
    /// </summary>
    protected override void ForceClear()
    {
        ArenaMgrBase inst = Singleton<ArenaMgrHolder>.GetInstance().GetCurInst();
        inst.onChallengeArenaPlayerChanged -= RefreshComplete;
    }
}
