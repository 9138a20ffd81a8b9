using UnityEngine;

/// <summary>The summon beasts a summon beast battle can be fought with, one item each, in unlock order.</summary>
public class UISummonBeastChosePanel : MonoBehaviour
{
    public GameObject[] items = new GameObject[0];

    /// <summary>The item at that index (null when there is none).</summary>
    public GameObject GetNewbieGuideItem(int index)
    {
        if (index < 0 || index >= items.Length)
        {
            return null;
        }
        return items[index];
    }
}
