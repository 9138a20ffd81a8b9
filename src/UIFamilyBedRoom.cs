/*
 * Pages through the beds of the family rest room, filling a fixed set of bed slots. Members become
 * bed entries: leaders each get a big bed alone, and other members share beds two at a time. The
 * list is padded with empty beds up to a count derived from the building level and a position
 * count. RefreshPage then shows the slice for the current page, with each page button shown only
 * when it leads to another page. The first RefreshContent runs Init, and each member-list change
 * rebuilds the entries and redraws with the last building info.
 */
using Assets.Scripts.Common;
using System;
using System.Collections.Generic;
using UnityEngine;

public class UIFamilyBedRoom : MonoBehaviour
{
    public UIEventListener rightPageBtn;
    public UIEventListener leftPageBtn;

    public UILabel pageLabel;

    public UIGridExtended bedGrid;

    /// <summary>
    /// Bed slots on one page; their number sets how many beds each page holds.
    /// </summary>
    public UIFamilyBedItem[] beds;

    List<BedInfo> bedInfoList = new List<BedInfo>();

    private FamilyManager familyManager;
    private FamilyBuildBaseInfo _baseInfo;

    private int _bedsCount = 1;
    /// <summary>
    /// Page indices are 1-based; _currentPageIndex stays between 1 and _totalPage.
    /// </summary>
    private int _currentPageIndex = 1;
    private int _totalPage = 1;
    private int _onePageBedCount = 1;
    private bool needInit = true;

    /// <summary>
    /// Runs once, from the first RefreshContent. It hooks the page buttons, builds the entries and
    /// requests the member list. Without beds it logs an error and returns before building entries
    /// or requesting members, leaving one bed per page.
    /// </summary>
    void Init()
    {
        if (rightPageBtn != null)
        {
            rightPageBtn.onClick += onRightPageClick;
        }
        if (leftPageBtn != null)
        {
            leftPageBtn.onClick += onLeftPageClick;
        }

        if (beds != null)
        {
            _onePageBedCount = beds.Length;
        }
        else
        {
            _onePageBedCount = 1;
            Debug.LogError("no beds");
            return;
        }

        InitBedInfoList();

        Assets.Scripts.Common.Singleton<FamilyManager>.GetInstance().RequestMemberList();
    }

    /// <summary>
    /// The member-list subscription follows the enabled state, so changes made while the object is
    /// disabled are missed until the next refresh.
    /// </summary>
    void OnEnable()
    {
        familyManager = Assets.Scripts.Common.Singleton<FamilyManager>.GetInstance();
        familyManager.FamilyMemberListChangeEvent += OnFamilyMemberListChange;
    }

    void OnDisable()
    {
        if (familyManager != null)
        {
            familyManager.FamilyMemberListChangeEvent -= OnFamilyMemberListChange;
        }
    }

    void OnFamilyMemberListChange()
    {
        InitBedInfoList();
        RefreshContent(_baseInfo);
    }

    /// <summary>
    /// When GetPositionNum returns null, nothing is recomputed or redrawn. The bed count is half
    /// the added population, plus one, plus curNum: dwAddPopulation 6 and curNum 3 give 6/2+1+3 = 7
    /// beds, which is 2 pages at 4 slots per page. If restRoomData is null, the previous bed count
    /// is kept.
    /// </summary>
    public void RefreshContent(FamilyBuildBaseInfo buidingBaseInfo)
    {
        if (needInit)
        {
            Init();
            needInit = false;
        }
        _baseInfo = buidingBaseInfo;
        PkgData.FamilyHouseUpgradeData restRoomData = Assets.Scripts.Common.Singleton<FamilyConstDataManager>.GetInstance().GetRestRoomInfo((uint)buidingBaseInfo.level);
        OfficerPositionNum officerPositionNum = Assets.Scripts.Common.Singleton<FamilyManager>.GetInstance().GetPositionNum(2);
        if (officerPositionNum != null)
        {
            byte currentMemberCount = officerPositionNum.curNum;
            if (restRoomData != null)
            {
                _bedsCount = ((int)restRoomData.dwAddPopulation) / 2 + 1 + currentMemberCount; //增加床位数导表填写的是增加人数
            }

            _totalPage = GetTotalPageCount(_bedsCount, _onePageBedCount);
            AddEmptyBed(_bedsCount);
            RefreshPage();
        }
    }

    /// <summary>
    /// Rounds up, so 7 beds at 4 per page give 2 pages. A page size of zero logs an error and
    /// returns one page.
    /// </summary>
    int GetTotalPageCount(int bedsCount, int onePageBedCount)
    {
        if (onePageBedCount != 0)
        {
            return Mathf.CeilToInt((float)bedsCount / (float)onePageBedCount);
        }
        else
        {
            Debug.LogError("no bed");
            return 1;
        }
    }

    /// <summary>
    /// Pads the entry list with empty beds until it holds bedsCount entries; a list that is already
    /// that long or longer is left untouched. The same BedInfo object is added for every padding
    /// entry. An empty list is treated as a failed build and is not padded.
    /// </summary>
    void AddEmptyBed(int bedsCount)
    {
        if (bedInfoList == null || bedInfoList.Count == 0)
        {
            Debug.LogError("BdeInfoList Init fail");
            return;
        }

        BedInfo bed = new BedInfo();
        if (bedInfoList.Count < bedsCount)
        {
            int needToAddBedCount = bedsCount - bedInfoList.Count;
            for (int i = 0; i < needToAddBedCount; i++)
            {
                bedInfoList.Add(bed);
            }
        }
    }

    /// <summary>
    /// Slots past the page's data are hidden, e.g. the fourth slot on a last page that holds 3
    /// beds.
    /// </summary>
    void RefreshPage()
    {
        var pageDatas = GetPageDatas();

        if (pageDatas != null && beds != null)
        {
            for (int i = 0; i < beds.Length; i++)
            {
                if (beds[i] != null)
                {
                    if (i < pageDatas.Count)
                    {
                        beds[i].gameObject.SetActive(true);
                        beds[i].RefreshContent(pageDatas[i]);
                    }
                    else
                    {
                        beds[i].gameObject.SetActive(false);
                    }
                }
            }
        }

        if (pageLabel != null)
        {
            pageLabel.text = string.Format("{0}/{1}", _currentPageIndex, _totalPage);
        }

        if (rightPageBtn != null)
        {
            rightPageBtn.gameObject.SetActive(_currentPageIndex < _totalPage);
        }

        if (leftPageBtn != null)
        {
            leftPageBtn.gameObject.SetActive(_currentPageIndex > 1);
        }
    }

    /// <summary>
    /// Slices bedInfoList for the current page: page 2 with 4 per page and 7 entries takes indices
    /// 4 to 6. Returns null when the page size is not positive, and RefreshPage then skips the
    /// slots.
    /// </summary>
    ListView<BedInfo> GetPageDatas()
    {
        if (_onePageBedCount <= 0)
        {
            return null;
        }

        var result = new ListView<BedInfo>();
        var startIndex = (_currentPageIndex - 1) * _onePageBedCount;
        var endIndex = Mathf.Min(_currentPageIndex * _onePageBedCount, bedInfoList.Count);
        if (startIndex <= endIndex && startIndex >= 0)
        {
            for (int i = startIndex; i < endIndex; i++)
            {
                result.Add(bedInfoList[i]);
            }
        }
        return result;
    }

    //获取床位
    void InitBedInfoList()
    {
        // The list is rebuilt from scratch each time, so padding from an earlier refresh is
        // dropped here and re-added by AddEmptyBed.
        bedInfoList.Clear();
        BedInfo bed = new BedInfo();

        ListView<FamilyMemberInfo> memberList = Assets.Scripts.Common.Singleton<FamilyManager>.GetInstance().GetFamilyMemberList();
        //根据职位排一下顺序，族长先稍后副族长
        memberList.Sort((FamilyMemberInfo p1, FamilyMemberInfo p2) =>
        {
            return p1.position.CompareTo(p2.position);
        });
        // Leaders each get their own big bed, with a colored title line above the name. Other
        // members fill beds in pairs: a bed holding one name waits for the next member and is
        // added once it has two.
        for (int i = 0; i < memberList.Count; i++)
        {
            FamilyMemberInfo memInfo = memberList[i];
            if (memInfo.position == (byte)FamilyPosition.FATHER)
            {
                bed.name1 = string.Format("[ffa800]{0}[-]\n{1}", Localization.instance.Get("FAMILY_PRESIDENT"), memInfo.roleName);
                bed.count = 1;
                bed.isBigBed = true;
                bedInfoList.Add(bed);
                bed = new BedInfo();
            }
            else if (memInfo.position == (byte)FamilyPosition.VICE_FATHER)
            {
                bed.name1 = string.Format("[ffa800]{0}[-]\n{1}", Localization.instance.Get("FAMILY_VICE_PRESIDENT"), memInfo.roleName);
                bed.count = 1;
                bed.isBigBed = true;
                bedInfoList.Add(bed);
                bed = new BedInfo();
            }
            else
            {
                if (bed.count == 0)
                {
                    bed.name1 = memInfo.roleName;
                    bed.count = 1;
                }
                else if (bed.count == 1)
                {
                    bed.name2 = memInfo.roleName;
                    bed.count = 2;
                    bedInfoList.Add(bed);
                    bed = new BedInfo();
                }
            }
        }

        // A last member left without a partner still gets a bed, e.g. five ordinary members give
        // beds of 2, 2 and 1.
        if (bed.count == 1)
        {
            bedInfoList.Add(bed);
            bed = new BedInfo();
        }
    }

    /// <summary>
    /// The page buttons move only within 1 to _totalPage, so a click at either end does nothing.
    /// </summary>
    void onRightPageClick(GameObject obj)
    {
        if (_currentPageIndex < _totalPage)
        {
            _currentPageIndex++;
            RefreshPage();
        }
    }

    void onLeftPageClick(GameObject obj)
    {
        if (_currentPageIndex > 1)
        {
            _currentPageIndex--;
            RefreshPage();
        }
    }
}
