using PkgCS;
using UnityEngine;

/// <summary>A row of award boxes (UICommAwardItem); turns a draw's rewards into the awards it shows.</summary>
public class UICommAwardList : MonoBehaviour
{
    /// <summary>
    /// The awards the rewards stand for, in their order; a reward of no known type is left out.
    /// An empty list for null.
    /// </summary>
    public static ListView<CommAwardInfo> ListCommonRandomReward2CommAwardInfo(ListView<CommonRandomReward> rewards)
    {
        ListView<CommAwardInfo> list = new ListView<CommAwardInfo>();
        for (int i = 0; rewards != null && i < rewards.Count; i++)
        {
            CommAwardInfo info = UICommAwardItem.RandomAward2CommAwardInfo(rewards[i]);
            if (info != null)
            {
                list.Add(info);
            }
        }
        return list;
    }
}
