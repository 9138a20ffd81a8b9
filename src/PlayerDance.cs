/*
 * Switches the family background music with the local player's dance state, after the base class
 * handles it: track 2 while dancing, track 1 otherwise.
 */
using UnityEngine;

/// 玩家自己的跳舞状态
public class PlayerDance : BaseDance {

    protected override void SetDancing(bool bDancing) {
        base.SetDancing(bDancing);
        if (bDancing) {
            FMODSoundManager.GetInstance().PlayBGMSound(PkgCS.SOUND_TYPE_MACRO.SOUND_TYPE_MACRO_FAMILY, 2);
        } else {
            FMODSoundManager.GetInstance().PlayBGMSound(PkgCS.SOUND_TYPE_MACRO.SOUND_TYPE_MACRO_FAMILY, 1);
        }
    }
}
