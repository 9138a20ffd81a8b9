/*
 * Lists family red packets the player can receive and lets a row claim its packet. Init registers
 * the row prefab with UIResourcesPool and hooks the grid and the ScrollViewAdapter callbacks once.
 * RefreshContent frees the old rows and gives the adapter the new count, and the adapter's
 * callbacks build and rebind pooled rows. No Unity message here calls Init or teardown, so the
 * owner calls RefreshContent to show data and OnDispose to release the pool and the grid hook.
 * Each row sets its labels and button from the packet's bSelfGetState and, while a countdown
 * shows, checks the server clock about once a second, asking FamilyMapManager for a new list when
 * the packet expires.
 */
using System;
using System.Linq;
using UnityEngine;
using Assets.Scripts.Common;
using Assets.Scripts;
using PkgCS;

[RequireComponent(typeof(UIScrollView))]
[RequireComponent(typeof(UIPanel))]
[RequireComponent(typeof(UIGridExtended))]
public class UIFamilyGiftGetList : MonoBehaviour
{
    private const int PREFAB_NUM = 1;

    String itemPrefabPath = "UIPrefabs/Family/FamilyGiftGetListItem";
    int itemWidth = 854;
    int itemHeight = 50;
    
    int ItemPrefabPathID;

    UIScrollView mScrollView;
    UIGridExtended mGridExtended;

    bool mIsInit = false;
    UIPanel mPanel =null;
    ScrollViewAdapter mScrollViewAdapter = null;

    ListView<CSFamilyRedPacketInfo> mInfoList = null;

    UIResourcesPool mUIResourcesPool;

    /// <summary>
    /// Public because no Awake in this class runs it; RefreshContent calls it first, and the flag
    /// limits registration to one run.
    /// </summary>
    public void Init()
    {
        if (!mIsInit)
        {
            mUIResourcesPool = MonoSingleton<UIResourcesPool>.GetInstance();

            ItemPrefabPathID = MonoSingleton<UIResourcesPool>.GetInstance().AddPrefab(itemPrefabPath,PREFAB_NUM);
           
            
            mScrollView = GetComponent<UIScrollView>();
            mGridExtended = GetComponent<UIGridExtended>();
            mPanel = GetComponent<UIPanel>();
            mGridExtended.CompleteEvent += GirdCompleteHandler;

            mScrollViewAdapter = GetComponent<ScrollViewAdapter>();
            if(null != mScrollViewAdapter)
            {
                mScrollViewAdapter.itemInit += InitItem;

                mScrollViewAdapter.createItem += CreateItem;
                mScrollViewAdapter.refreshContent += ItemRefreshContent;
            }
            else
            {
                ssLogger.LogError("UIWorldBossRankPlayerList mScrollViewAdapter null");
            }

            mIsInit = true;
        }

    }

    
    public void ClearContent()
    {
        while (null != transform && transform.childCount != 0)
        {
            MonoSingleton<UIResourcesPool>.GetInstance().FreePrefab(transform.GetChild(0).gameObject);
        }

    
    }

    /// <summary>
    /// Init runs first, so the first refresh also sets up the list; infos must not be null, as its
    /// Count is read without a check.
    /// </summary>
    public void RefreshContent(ListView<CSFamilyRedPacketInfo> infos)
    {
        Init();

        ClearContent();

        mInfoList = infos;
        if (mScrollViewAdapter != null)
        {
            mScrollViewAdapter.InitBehavior(mScrollView, mPanel, (int)infos.Count);
            mScrollViewAdapter.InitItemScale(itemHeight, itemWidth);
            mScrollViewAdapter.InitContent(ScrollViewAdapter.DataSizeType.eLarge);
        }
        else
        {
            ssLogger.LogError("UIWorldBossRankPlayerList mScrollViewAdapter null");
        }

        // When layout ends, the grid raises CompleteEvent, whose handler resets the scroll
        // position.
        mGridExtended.Reposition();
    }

    void GirdCompleteHandler()
    {
        mScrollView.ResetPosition();
    }


    /// <summary>
    /// An index outside the stored list returns the row unbound instead of throwing.
    /// </summary>
    UIFamilyGiftGetListItem InitItem(int index)
    {
        UIFamilyGiftGetListItem item = MonoSingleton<UIResourcesPool>.GetInstance().GetPrefabInstance(ItemPrefabPathID, transform).GetComponent<UIFamilyGiftGetListItem>();
        if (item != null && mInfoList != null && index < mInfoList.Count)
        {
            item.RefreshContent(mInfoList[index]);
        }
        return item;
    }

    UIFamilyGiftGetListItem CreateItem()
    {
        UIFamilyGiftGetListItem item = MonoSingleton<UIResourcesPool>.GetInstance().GetPrefabInstance(ItemPrefabPathID, transform).GetComponent<UIFamilyGiftGetListItem>();
        return item;
    }

    void ItemRefreshContent(ScrollViewAdapterItemBase adapterItem, int dataIndex)
    {
        UIFamilyGiftGetListItem item = adapterItem as UIFamilyGiftGetListItem;
        if (item != null && mInfoList != null && dataIndex < mInfoList.Count)
        {
            item.RefreshContent(mInfoList[dataIndex]);
        }
    }

    public void ResetListPosition()
    {
        if (null != mGridExtended)
        {
            mGridExtended.Reposition();
        }

    }

    /// <summary>
    /// Expects Init to have run, since mGridExtended is used without a null check and the pool id
    /// cleared is the one Init stored.
    /// </summary>
    public void OnDispose()
    {
        mGridExtended.CompleteEvent-= GirdCompleteHandler;
        if (null != mUIResourcesPool)
        {
            mUIResourcesPool.Clear(ItemPrefabPathID);
            
        }
    }
}



public class UIFamilyGiftGetListItem : ScrollViewAdapterItemBase
{

    public UILabel timeDayLabel;
    public UILabel timeLabel;
    public UILabel senderNameLabel;
    public UILabel sendTypeLabel;
    public UILabel sendAmountLabel;
    public UILabel timeLeftLabel;
    public UILabel cantGetLabel;
    public UILabel alreadyGetLabel;

    public UIEventListener GetButton;
    CSFamilyRedPacketInfo giftInfo;
    /// <summary>
    /// Seconds counted by Update since the countdown label was last refreshed.
    /// </summary>
    float timer = 0f;
    /// <summary>
    /// Starts true, and Update sets it false after an expiry; only RefreshContent with state 1 sets
    /// it true again, which matters when the pool reuses this row.
    /// </summary>
    bool timerEnable = true;

    protected void Awake()
    {
        if (GetButton != null)
        {
            GetButton.onClick = OnGetButtonClick;

        }
    }


    /// <summary>
    /// Converts Unix seconds to a time of day: 1970-01-01 plus time, plus HeartBeat's local delta
    /// unless utcTime is set; for example, 3600 with a zero delta gives "01 : 00".
    /// </summary>
    string GetFormatMinute(double time, bool utcTime = false)
    {
        System.DateTime dtStart = new System.DateTime(1970, 1, 1);
        System.DateTime ntime = dtStart.AddSeconds(time);
        if (!utcTime)
        {
            ntime = ntime.AddSeconds(HeartBeat.Instance.GetLocalTimeDelta());
        }
        return ntime.Hour.ToString("D2") + " : " + ntime.Minute.ToString("D2");
    }



    public void RefreshContent(CSFamilyRedPacketInfo item)
    {
        giftInfo = item;
        timeDayLabel.text = StringHelper.GetFormatDate(item.ullSendTime, "-");
        timeLabel.text = GetFormatMinute(item.ullSendTime);
        senderNameLabel.text = StringHelper.BytesToString(item.szSenderName);

        // When no config matches wRedPacketID, sendTypeLabel keeps its old text, which on a reused
        // row is the previous packet's type.
        CSFamilyRedPacketData cfg = MonoSingleton<FamilyMapManager>.GetInstance().GetGiftConfig(item.wRedPacketID);
        if (cfg != null)
        {
            sendTypeLabel.text = StringHelper.BytesToString(cfg.szName);
        }
        
        sendAmountLabel.text = Localization.instance.Get("FAMILY_GIFT_AMOUNT", new object[] { item.wTargetCount });

        Debug.Log((FAMILY_RED_PACTET_GET_STATE)item.bSelfGetState);
        // bSelfGetState picks the visible widgets: 2 shows only alreadyGetLabel, 0 shows the
        // countdown and cantGetLabel, and 1 shows the countdown and the claim button; any other
        // value leaves the widgets as they were.
        if (item.bSelfGetState == 2)
        {
            alreadyGetLabel.gameObject.SetActive(true);
            timeLeftLabel.gameObject.SetActive(false);
            cantGetLabel.gameObject.SetActive(false);
            GetButton.gameObject.SetActive(false);
        }
        else if (item.bSelfGetState == 0)
        {
            alreadyGetLabel.gameObject.SetActive(false);
            timeLeftLabel.gameObject.SetActive(true);
            timeLeftLabel.text = StringHelper.GetFormatEndTime(giftInfo.ullExpireTime);
            cantGetLabel.gameObject.SetActive(true);
            GetButton.gameObject.SetActive(false);
        }
        else if (item.bSelfGetState == 1)
        {

            alreadyGetLabel.gameObject.SetActive(false);
            timeLeftLabel.gameObject.SetActive(true);
            timeLeftLabel.text = StringHelper.GetFormatEndTime(giftInfo.ullExpireTime,true);
            timerEnable = true;
            cantGetLabel.gameObject.SetActive(false);
            GetButton.gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// Hides the button first, so a second click cannot send another request for the same packet
    /// code while the row is still shown.
    /// </summary>
    void OnGetButtonClick(GameObject obj)
    {
        GetButton.gameObject.SetActive(false);
        MonoSingleton<FamilyMapManager>.GetInstance().RequestGetGift(giftInfo.ullRedPacketCode);
    }

    /// <summary>
    /// Because timerEnable starts true, a row bound with state 0 can also tick. timer is reset to
    /// zero rather than reduced by one, so each refresh comes on the first frame that pushes the
    /// total past one second.
    /// </summary>
    void Update()
    {
        if (timerEnable && timeLeftLabel!=null && timeLeftLabel.gameObject.activeSelf)
        {
            timer += Time.deltaTime;
            if (timer > 1f)
            {
                timer = 0f;
                if (giftInfo.ullExpireTime > HeartBeat.Instance.CurrentServerSec)
                {
                    timeLeftLabel.text = StringHelper.GetFormatEndTime(giftInfo.ullExpireTime, true);
                    
                }
                else
                {
                    // Once the server clock reaches the expiry, a new list is requested and the
                    // timer stops, so the request goes out once per binding.
                    MonoSingleton<FamilyMapManager>.GetInstance().RequestGiftList();
                    timerEnable = false;
                }
            }
        } 
    }
}
