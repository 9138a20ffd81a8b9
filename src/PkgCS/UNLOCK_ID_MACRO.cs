/*
 * Gives each progress-gated function a fixed number, set explicitly on every member, so reordering
 * the members keeps their values.
 */
namespace PkgCS
{
    /// <summary>The functions that unlock as the role progresses (rows of Config/UnlockConf).</summary>
    public enum UNLOCK_ID_MACRO
    {
        /// <summary>
        /// 0 stands for no function; the others run without gaps from 1 to 16.
        /// </summary>
        UNLOCK_ID_INVALID = 0,
        DEPLOY = 1,
        PAY = 2,
        UNLOCK_ID_SHOP = 3,
        UNLOCK_SECRET_SHOP = 4,
        UNLOCK_ID_MACRO_COMPOSE = 5,
        UNLOCK_ID_NEWBIE_EQUIPUP = 6,
        UNLOCK_ID_TEAMNUM_CTRL = 7,
        UNLOCK_ID_MACRO_DAILY_SIGN_TIP = 8,
        UNLOCK_ID_MACRO_USER_LEVEL_14 = 9,
        UNLOCK_ID_MACRO_USER_LEVEL_15 = 10,
        UNLOCK_ID_MACRO_USER_LEVEL_16 = 11,
        UNLOCK_ID_MACRO_PVP_QIECUO = 12,
        UNLOCK_SHENSHOUQIANGHUA = 13,
        UID_JUMP_SUMMON_BEAST = 14,
        READY_FAMILY_WING = 15,
        FAMILY_WORLD_BOSS = 16
    }
}
