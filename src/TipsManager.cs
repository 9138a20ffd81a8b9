using System.Collections.Generic;
using Assets.Scripts.Common;

/// <summary>
/// Reminder marks (red dots): a screen registers, for a condition type, the check that tells
/// whether the mark is due and the refresh that shows or hides it. TriggerConditionContainer
/// checks the marks of a type again after the state they depend on changed.
/// </summary>
public class TipsManager : Singleton<TipsManager>
{
    /// <summary>Shows (true) or hides (false) a mark.</summary>
    public delegate void RefreshTips(bool result);

    /// <summary>True when the mark is due.</summary>
    public delegate bool CheckTipsCondition();

    private class TipsItem
    {
        public RefreshTips refresh;
        public CheckTipsCondition check;
        public bool lastResult;
    }

    private Dictionary<TipsConditionType, List<TipsItem>> mItems = new Dictionary<TipsConditionType, List<TipsItem>>();

    /// <summary>Registers a mark under a type; checkNow checks it and shows the result at once.</summary>
    public void RegisterTipsItem(TipsConditionType type, RefreshTips refresh, CheckTipsCondition check, bool checkNow)
    {
        List<TipsItem> items;
        if (!mItems.TryGetValue(type, out items))
        {
            items = new List<TipsItem>();
            mItems[type] = items;
        }
        TipsItem item = new TipsItem();
        item.refresh = refresh;
        item.check = check;
        items.Add(item);
        if (checkNow)
        {
            item.lastResult = check != null && check();
            if (refresh != null)
            {
                refresh(item.lastResult);
            }
        }
    }

    /// <summary>Removes the marks of that type with that refresh.</summary>
    public void UnRegisterTipsItem(TipsConditionType type, RefreshTips refresh)
    {
        List<TipsItem> items;
        if (mItems.TryGetValue(type, out items))
        {
            items.RemoveAll(item => item.refresh == refresh);
        }
    }

    /// <summary>
    /// Checks the marks of that type again and refreshes those whose result changed; force
    /// refreshes every one of them.
    /// </summary>
    public void TriggerConditionContainer(TipsConditionType type, bool force = false)
    {
        List<TipsItem> items;
        if (!mItems.TryGetValue(type, out items))
        {
            return;
        }
        TipsItem[] current = items.ToArray();
        for (int i = 0; i < current.Length; i++)
        {
            bool result = current[i].check != null && current[i].check();
            if (force || result != current[i].lastResult)
            {
                current[i].lastResult = result;
                if (current[i].refresh != null)
                {
                    current[i].refresh(result);
                }
            }
        }
    }
}
