using UnityEngine;

/// <summary>
/// On a paged list: the "previous page" and "next page" items shown among its rows; a tap on one
/// raises OnPrePageEvent or OnNextPageEvent, and the list loads that page.
/// </summary>
public class ListPageRefresh : MonoBehaviour
{
    public delegate void PageEvent();

    /// <summary>The prefabs of the two items (a blank object when not set).</summary>
    public GameObject prePageItemPrefab;
    public GameObject nextPageItemPrefab;

    /// <summary>The items once made (null before).</summary>
    [System.NonSerialized] public GameObject _prePageItem;
    [System.NonSerialized] public GameObject _nextPageItem;

    public event PageEvent OnPrePageEvent;
    public event PageEvent OnNextPageEvent;

    /// <summary>Shows the previous-page item, named name, gap above the first row.</summary>
    public void EnablePrePage(float gap, string name)
    {
        if (_prePageItem == null)
        {
            _prePageItem = MakeItem(prePageItemPrefab, name);
            UIEventListener.Get(_prePageItem).onClick = PrePageClickHandler;
        }
        _prePageItem.transform.localPosition = new Vector3(0f, gap, 0f);
        _prePageItem.SetActive(true);
    }

    /// <summary>Makes the next-page item, named name, and shows it.</summary>
    public void EnableNextPage(string name)
    {
        if (_nextPageItem == null)
        {
            _nextPageItem = MakeItem(nextPageItemPrefab, name);
            UIEventListener.Get(_nextPageItem).onClick = NextPageClickHandler;
        }
        _nextPageItem.SetActive(true);
    }

    public void HideOrShowNextPage(bool show)
    {
        if (_nextPageItem != null)
        {
            _nextPageItem.SetActive(show);
        }
    }

    /// <summary>True once the next-page item has been made.</summary>
    public bool HasNextPage()
    {
        return _nextPageItem != null;
    }

    private GameObject MakeItem(GameObject prefab, string name)
    {
        GameObject go = prefab != null ? (GameObject)Object.Instantiate(prefab, transform) : new GameObject();
        go.name = name;
        go.transform.parent = transform;
        go.transform.localScale = Vector3.one;
        return go;
    }

    private void PrePageClickHandler(GameObject go)
    {
        if (OnPrePageEvent != null)
        {
            OnPrePageEvent();
        }
    }

    private void NextPageClickHandler(GameObject go)
    {
        if (OnNextPageEvent != null)
        {
            OnNextPageEvent();
        }
    }
}
