/*
 * Shows a star rating by activating the first count objects in Stars and hiding the rest, then
 * asking the UIGridExtended on the same object to lay them out again; SetCount stores a new count
 * and reruns the same pass.
 */
using UnityEngine;
using Assets.Scripts.Common;

/// <summary>
/// 星级显示
/// </summary>
public class UIStarCounter : MonoBehaviour
{
    public int count = 5;					// 星级数

    public GameObject[] Stars;              // 五颗星

    // Use this for initialization
    void Start()
    {
        for(int i = 0; i < Stars.Length; i++)
        {
            // Example: count 3 with 5 stars shows indices 0 to 2; a count of 0 or less hides every
            // star.
            if(i < count)
            {
                Stars[i].SetActive(true);
            }
            else
            {
                Stars[i].SetActive(false);
            }
        }

        GetComponent<UIGridExtended>().repositionNow = true;
    }

    public void SetCount(int value)
    {
        count = value;
        Start();
    }
}
