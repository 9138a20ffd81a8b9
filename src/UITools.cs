using Assets.Scripts.Common;
using UnityEngine;

/// <summary>
/// Small helpers the screens share.
/// </summary>
public class UITools
{
    /// <summary>Whether the leader has value gold; when short the player is told, and false comes back.</summary>
    public static bool CheckMoney(int value)
    {
        if (MonoSingleton<LeaderCharacterManager>.GetInstance().mMoney >= value)
        {
            return true;
        }
        MonoSingleton<UICommonManager>.GetInstance().bubbleLoopTipsControl.ShowTips(Localization.instance.Get("MoneyShortage"));
        return false;
    }

    /// <summary>
    /// Whether the leader has value diamonds; when short the player is offered the diamond store
    /// (or, with diamond top-up turned off, told), and false comes back.
    /// </summary>
    public static bool CheckDiamond(int value)
    {
        if (MonoSingleton<LeaderCharacterManager>.GetInstance().mDiamond >= value)
        {
            return true;
        }
        ShowDiamondBuyMsg();
        return false;
    }

    /// <summary>
    /// Tells the player the diamonds are short: offers the diamond store, or, with diamond top-up
    /// turned off, only says so.
    /// </summary>
    public static void ShowDiamondBuyMsg()
    {
        if (UIPayShopNotificationConst.isEnableChargeDiamond)
        {
            MonoSingleton<UICommonManager>.GetInstance().messageBoxControl.ShowMessage(Localization.instance.Get("DiamondShortageIsBuy"),
                delegate (UIMessageBox mb) { Singleton<DiamondStoreMgr>.GetInstance().ShowDiamondStore(); });
        }
        else
        {
            MonoSingleton<UICommonManager>.GetInstance().bubbleLoopTipsControl.ShowTips(Localization.instance.Get("DiamondShortage"));
        }
    }

    /// <summary>The colour of a price: white when the player can pay it, red when short.</summary>
    public static Color GetMoneyColor(bool enough)
    {
        return enough ? Color.white : Color.red;
    }

    /// <summary>
    /// Sets component to the T on the child of parent at childPath (null when there is no such
    /// child or it has no T).
    /// </summary>
    public static void InitComponent<T>(ref T component, Transform parent, string childPath) where T : Component
    {
        component = null;
        if (parent == null)
        {
            return;
        }
        Transform child = parent.Find(childPath);
        if (child != null)
        {
            component = child.GetComponent<T>();
        }
    }

    /// <summary>Puts child under parent, with its local position, rotation and scale reset.</summary>
    public static void ResetParent(Transform child, Transform parent)
    {
        if (child == null)
        {
            return;
        }
        child.parent = parent;
        child.localPosition = Vector3.zero;
        child.localRotation = Quaternion.identity;
        child.localScale = Vector3.one;
    }

    /// <summary>A cool-down left, in seconds, as hours:minutes:seconds (e.g. 3725 gives "01:02:05").</summary>
    public static string TransformTimeText(uint seconds)
    {
        return StringHelper.GetLeftTimeString(seconds);
    }

    /// <summary>
    /// A copy of prefab under parent, its local position, rotation and scale reset as asked.
    /// </summary>
    public static GameObject Instantiate(GameObject prefab, Transform parent, bool resetPosition = true,
                                         bool resetRotation = true, bool resetScale = true)
    {
        GameObject go = Object.Instantiate(prefab) as GameObject;
        go.transform.SetParent(parent, false);
        if (resetPosition)
        {
            go.transform.localPosition = Vector3.zero;
        }
        if (resetRotation)
        {
            go.transform.localRotation = Quaternion.identity;
        }
        if (resetScale)
        {
            go.transform.localScale = Vector3.one;
        }
        return go;
    }

    /// <summary>
    /// A copy of the prefab at that Resources path under parent (null when there is none), its
    /// local position, rotation and scale reset as asked.
    /// </summary>
    public static GameObject Instantiate(string prefabPath, Transform parent, bool resetPosition = true,
                                         bool resetRotation = true, bool resetScale = true)
    {
        GameObject prefab = Resources.Load(prefabPath) as GameObject;
        if (prefab == null)
        {
            ssLogger.LogError("UI prefab not found: " + prefabPath);
            return null;
        }
        return Instantiate(prefab, parent, resetPosition, resetRotation, resetScale);
    }

    /// <summary>
    /// The grey a widget is tinted with when what it shows is not available.
    /// </summary>
    public static Color GetDisabledColor()
    {
        return new Color(0.5f, 0.5f, 0.5f, 1f);
    }

    /// <summary>The shader that draws a texture as a round icon (skill icons).</summary>
    public static Shader GetNormalCircleShader()
    {
        return Shader.Find("UI/CircleTexture");
    }

    /// <summary>As GetNormalCircleShader, greyed for a locked icon.</summary>
    public static Shader GetDisableCircleShader()
    {
        return Shader.Find("UI/CircleTextureGray");
    }

    /// <summary>Now on the server, in seconds since 1970 (UTC), plus offsetSeconds.</summary>
    public static ulong Now(int offsetSeconds = 0)
    {
        return (ulong)((long)HeartBeat.Instance.CurrentServerSec + offsetSeconds);
    }

    /// <summary>
    /// A text from a table or the localization file as it is shown: each written "\n" (a
    /// backslash and n) becomes a line break.
    /// </summary>
    public static string TransformText(string text)
    {
        if (string.IsNullOrEmpty(text))
        {
            return string.Empty;
        }
        return text.Replace("\\n", "\n");
    }

    /// <summary>Shows a player's social-account picture (downloaded from iconUrl) on head.</summary>
    public static void FormartSocialHead(string iconUrl, UITexture head)
    {
        if (head != null && !string.IsNullOrEmpty(iconUrl))
        {
            Boot.StartGlobalCoroutine(Singleton<ImageUtil>.GetInstance().DownloadAvatar(head, iconUrl));
        }
    }

    /// <summary>The border of goods by their quality ("GoodsBorder_&lt;quality&gt;").</summary>
    public static void FormartGoodsBorder(UISprite border, uint quality)
    {
        if (border != null)
        {
            border.spriteName = "GoodsBorder_" + quality;
        }
    }

    /// <summary>
    /// The adornments of a hero's head border for its advance (awake) stage: the children of
    /// adorn are the adornments of stages 1, 2 ... in order; the one of awakeLevel shows (the
    /// last one for a higher stage), stage 0 shows none.
    /// </summary>
    public static void TransformBorderAdorn(Transform adorn, uint awakeLevel)
    {
        if (adorn == null)
        {
            return;
        }
        int shown = awakeLevel == 0 ? -1 : (int)System.Math.Min(awakeLevel, (uint)adorn.childCount) - 1;
        for (int i = 0; i < adorn.childCount; i++)
        {
            adorn.GetChild(i).gameObject.SetActive(i == shown);
        }
    }

    /// <summary>
    /// The leader is short of gold: while gold can still be bought with diamonds today the player
    /// is offered to buy it ([MoneyShortageIsBuy]), else told ([MoneyShortage]).
    /// </summary>
    public static void ShowMoneyBuyMsg()
    {
        if (Singleton<DiamondConsumeMgr>.GetInstance().CanBuyCoin)
        {
            MonoSingleton<UICommonManager>.GetInstance().messageBoxControl.ShowMessage(Localization.instance.Get("MoneyShortageIsBuy"), UIMessageBox.Type.OKCancel,
                delegate (UIMessageBox mb) { Singleton<DiamondConsumeMgr>.GetInstance().Consume(PkgCS.DiamondConsumeType.DiamondConsumeType_BuyMoney, null, 0); });
        }
        else
        {
            MonoSingleton<UICommonManager>.GetInstance().bubbleLoopTipsControl.ShowTips(Localization.instance.Get("MoneyShortage"));
        }
    }

    /// <summary>The border of a sigil (rune) by its rank ("RuneBorder_&lt;rank&gt;").</summary>
    public static void FormartRuneBorder(UISprite border, byte rank)
    {
        if (border != null)
        {
            border.spriteName = "RuneBorder_" + rank;
        }
    }
}
