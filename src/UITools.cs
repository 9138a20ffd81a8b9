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
        if (UIPayShopNotificationConst.isEnableChargeDiamond)
        {
            MonoSingleton<UICommonManager>.GetInstance().messageBoxControl.ShowMessage(Localization.instance.Get("DiamondShortageIsBuy"),
                delegate (UIMessageBox mb) { Singleton<DiamondStoreMgr>.GetInstance().ShowDiamondStore(); });
        }
        else
        {
            MonoSingleton<UICommonManager>.GetInstance().bubbleLoopTipsControl.ShowTips(Localization.instance.Get("DiamondShortage"));
        }
        return false;
    }

    /// <summary>The colour of a price: white when the player can pay it, red when short.</summary>
    public static Color GetMoneyColor(bool enough)
    {
        return enough ? Color.white : Color.red;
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

    /// <summary>The border of a sigil (rune) by its rank ("RuneBorder_&lt;rank&gt;").</summary>
    public static void FormartRuneBorder(UISprite border, byte rank)
    {
        if (border != null)
        {
            border.spriteName = "RuneBorder_" + rank;
        }
    }
}
