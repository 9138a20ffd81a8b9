/*
 * Drives a summon beast's strengthen and grab screen by linking a material list and an info panel:
 * material-list events (effect, confirm, equip, unequip) are forwarded to the info panel or start
 * a hall-scene animation action. Refresh uses the common control's tab index to decide what to
 * update: tab 0 updates the material list, the info panel and the buff totals summed over every
 * owned beast, and tab 1 shows and refreshes the grab info. OnInitialize creates the selection
 * array and subscribes the handlers, so it has to run before Refresh; DestoryEvent removes the
 * money subscription. PlayAgeAction plays an action on the beast mesh, and onPlayActionBegin,
 * onPlayActionMiddle and onPlayActionEnd hide and later restore the sibling controls around it.
 */
using UnityEngine;
using System.Collections.Generic;
using Assets.Scripts.Common;

public class UISummonBeastStrengthenControl : UIBaseControl
{
    /// <summary>
    /// One row of the property display: a fight property id and the value summed for it across
    /// beasts.
    /// </summary>
    private class StructShowPro
    {
        public uint prop;
        public uint value;
    }

    public delegate void SummonBeastStrengthenDelegate();
    public event SummonBeastStrengthenDelegate CompleteEvent;
    /// <summary>
    /// Length of mSelectedDataList, the selection array handed to the material list.
    /// </summary>
    private const uint			MAX_ITEM_NUM	= 5;
    public UISummonBeastStrengthenMaterialList materialList;
    public UISummonBeastStrengthenInfo summonBeastInfo;
    public BaseItem[] mSelectedDataList;
    public SummonBeast mSummonBeast;

    //Props
    public GameObject propList;
    public GameObject objPropList;	// To contain a Text of summon Props
    //Props
    private AGE.Action mLastAction;
    private Transform mesh;

    /// <summary>
    /// Tracks whether MoneyChangeHandler is subscribed, so a repeated OnInitialize adds it only
    /// once and DestoryEvent removes it only if it was added.
    /// </summary>
    private bool mEventFlag;

    protected override void OnPreInitialize()
    {
    }

    protected override void OnInitialize()
    {
        // The same array reference is passed to materialList.Initialize below.
        mSelectedDataList = new BaseItem[MAX_ITEM_NUM];

        summonBeastInfo.ShowEffectEvent += SummonBeastBagShowEffectHandler;

        materialList.Initialize(mSelectedDataList);
        materialList.ChangeEvent += MaterialListChangeHandler; 

        materialList.EffectEvent += MaterialListEffectHandler;
        materialList.ConfirmEvent += MaterialListConfirmHandler;
        materialList.CancelEvent += MaterialListCancelHandler;
        materialList.EquipEvent += MaterialListEquipHandler;
        materialList.UnEquipEvent += MaterialListUnEquipHandler;

        summonBeastInfo.CompleteEvent += CompleteHandler;

        if (!mEventFlag)
        {
            MonoSingleton<LeaderCharacterManager>.GetInstance().MoneyChangeEvent += MoneyChangeHandler;
            mEventFlag = true;
        }
    }

    /// <summary>
    /// Must be called by the owner to drop the money subscription; nothing in this class calls it.
    /// </summary>
    public void DestoryEvent()
    {
        if (mEventFlag)
        {
            MonoSingleton<LeaderCharacterManager>.GetInstance().MoneyChangeEvent -= MoneyChangeHandler;
            mEventFlag = false;
        }

    }

    /// <summary>
    /// true shows the grab list and grab info and hides the strengthen list and info panel; false
    /// does the reverse. The grab info is refreshed only once a beast has been set through Refresh.
    /// </summary>
    public void ChangeToGrab(bool bBGrab)
    {
        if(bBGrab)
        {
            this.grabList.gameObject.SetActive(true);
            this.strenthenList.SetActive(false);
            this.summonBeastInfo.gameObject.SetActive(false);
            this.summonGrabInfo.gameObject.SetActive(true);
            if (mSummonBeast != null)
            {
                this.summonGrabInfo.Refresh(mSummonBeast);
            }

        }
        else
        {
            this.grabList.gameObject.SetActive(false);
            this.strenthenList.SetActive(true);
            this.summonBeastInfo.gameObject.SetActive(true);
            this.summonGrabInfo.gameObject.SetActive(false);
        }
    }

    public void RefreshGrabInfoPanel()
    {
        if(mSummonBeast != null)
        {
            this.summonGrabInfo.Refresh(mSummonBeast);
        }
        
    }
    public UISummonGrabList grabList;
    public GameObject strenthenList;
    public UISummonBeastGrabInfo summonGrabInfo;
    /// <summary>
    /// Passes false so that a money change does not stop a running equip action on the info panel.
    /// </summary>
    void MoneyChangeHandler()
    {
        materialList.Refresh(mSummonBeast);
        summonBeastInfo.Refresh(mSummonBeast, false);
    }

    public void Refresh(SummonBeast summonBeast, bool stopEquipAction=true)
    {
        mSummonBeast = summonBeast;
        // For a tab index other than 0 or 1 no panel is updated, but mSummonBeast is still stored
        // for later handlers.
        if(Singleton<UIHallManagerRegister>.GetInstance().summonBeastInfoCommonControl.tabBarIndex == 0)
        {
            materialList.Refresh(summonBeast);
            summonBeastInfo.Refresh(summonBeast, stopEquipAction);
            this.RefreshAddProp();
        }
        else if(Singleton<UIHallManagerRegister>.GetInstance().summonBeastInfoCommonControl.tabBarIndex == 1)
        {
            if(!this.summonGrabInfo.gameObject.activeSelf)
            {
                this.summonGrabInfo.gameObject.SetActive(true);
            }
            this.summonGrabInfo.Refresh(summonBeast);
        }
    }

    /// <summary>
    /// Adds buf.dwValue into the first entry with the same wFightProp, changing that item in place,
    /// and returns true; returns false if no entry matches.
    /// </summary>
    private bool addBufValueIfExist(ListView<PkgData.SummonBeastBufItem> listBuf, PkgData.SummonBeastBufItem buf)
    {
        for (int i = 0; i < listBuf.Count; i++)
        {
            if(buf.wFightProp == listBuf[i].wFightProp)
            {
                listBuf[i].dwValue += buf.dwValue;
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Only type is compared; value plays no part in the result.
    /// </summary>
    private bool addBufValueIfExist2(List<StructShowPro> proList, uint type, uint value)
    {
        for (int i = 0; i < proList.Count; i++)
        {
            if (proList[i].prop == type)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Collects the non-zero buffs of all beasts from SummonBeastManager, not only the current one,
    /// and sums them per property, with level bonuses, into the propList children.
    /// </summary>
    private void RefreshAddProp()
    {
        ListView<PkgData.SummonBeastBufItem> listBuf = new ListView<PkgData.SummonBeastBufItem>();
        ListView<SummonBeast> listID = new ListView<SummonBeast>();

        ListView<SummonBeast> beastList = MonoSingleton<SummonBeastManager>.GetInstance().GetSummonBeastList();

        List<StructShowPro> proList = new List<StructShowPro>();

        if (beastList != null)
        {
            for (int i = 0; i < beastList.Count; i++)
            {
                SummonBeast beast = beastList[i];
                // Beasts with no data are skipped entirely.
                if (beast == null || beast.summonBeastData == null)
                {
                    continue;
                }
                PkgData.SummonBeastBufItem[] astBuf = null;
                if (beast.summonBeastData != null)
                {
                    astBuf = beast.summonBeastData.astBuf;
                }

                if (astBuf != null)
                {
                    for (int j = 0; j < astBuf.Length; j++)
                    {
                        // Entries with fight prop 0 count as empty slots and are left out.
                        if (beast != null && null != astBuf[j] && 0 != astBuf[j].wFightProp)
                        {
                            listBuf.Add(astBuf[j]);
                            // listID stays parallel to listBuf, so index i links each buff to the
                            // beast whose Level scales it.
                            listID.Add(beast);
                        }
                    }
                }
            }
        }

        // Reads mSummonBeast, so Refresh must have set it first.
        PkgData.SummonBeastData beastData = Singleton<SummonBeastDataManager>.GetInstance().GetSummonBeastData(mSummonBeast.summonBeastId);
        if (beastData != null)
        {
            // While the current beast's unlock id is locked the list is hidden, even if buffs
            // exist.
            if(!Singleton<UnlockDataManager>.GetInstance().CheckUnlock((PkgCS.UNLOCK_ID_MACRO)beastData.dwUnlockID, false, -1))
            {
                this.objPropList.SetActive(false);
            }
            else
            {
                this.objPropList.SetActive(listBuf.Count > 0);
            }

        }

        for (int i = 0; i < listBuf.Count; i++)
        {
            uint value = listBuf[i].dwValue;
            // Level bonus: with dwValue 10, dwLevelAddition 3 and Level 4 the value is 10 + 3 * 3
            // = 19; at level 1 the base value is used unchanged.
            if (listID[i].Level > 1)
            {
                value += listBuf[i].dwLevelAddition * (listID[i].Level - 1);
            }

            // A property already present gets this value added to its row; otherwise a new row is
            // appended, so rows follow the order in which properties first appear.
            if (this.addBufValueIfExist2(proList, listBuf[i].wFightProp, listBuf[i].dwValue))
            {
                for (int j = 0; j < proList.Count; j++)
                {
                    if(proList[j].prop == listBuf[i].wFightProp)
                    {
                        proList[j].value += value;
                    }
                }
            }
            else
            {
                StructShowPro pro = new StructShowPro();
                pro.prop = listBuf[i].wFightProp;
                pro.value = value;
                proList.Add(pro);
            }
        }

        // Row i is shown on the i-th child of propList; children past the row count are not
        // changed.
        for (int i = 0; i < proList.Count; i++)
        {
            Transform child = this.propList.transform.GetChild(i);
            if (child != null)
            {
                UISummonBeastPropItem propItem = child.gameObject.GetComponent<UISummonBeastPropItem>();
                if (propItem != null)
                    propItem.ShowProp((BattleEnum.FightProType)proList[i].prop, proList[i].value);
            }
        }
    }

    void MaterialContentChangeHandler()
    {
        this.materialList.Refresh(mSummonBeast);
    }

    void MaterialListChangeHandler()
    {
    }

    void SummonBeastBagSelectedChangeHandler()
    {
    }

    /// <summary>
    /// Each repeated initialization puts the material list back into its non-material mode.
    /// </summary>
    protected override void OnIntializeRepeat()
    {   
        this.materialList.SetMaterialMode(false);
    }
    void SummonBeastBagShowEffectHandler()
    {
        materialList.ShowEffect();
    }

    /// <summary>
    /// Returns without playing if the hall scene, its beast position or a child named "Mesh" is
    /// missing.
    /// </summary>
    private void PlayAgeAction()
    {
        if (null == MonoSingleton<UIHallManager>.GetInstance().hallScene ||
            null == MonoSingleton<UIHallManager>.GetInstance().hallScene.summonBeastPosition)
        {
            return;
        }
        Transform obj = MonoSingleton<UIHallManager>.GetInstance().hallScene.summonBeastPosition;
        if (obj != null)
        {
            mesh = obj.FindChild("Mesh");
        }
        if (mesh == null)
        {
            return;
        }
        // Resets the mesh rotation and turns off automatic animation before the action takes over
        // the mesh.
        mesh.transform.localRotation = Quaternion.identity;
        mesh.animation.playAutomatically = false;

        string actionName;

        // The action path depends on the beast id and on m_isLevelUp: for id 12 it is
        // ".../Summon_Monster12_Lvup" after a level up and ".../Summon_Monster12_Get" otherwise.
        if (summonBeastInfo.m_isLevelUp)
        {
            actionName = "Actions/hallscene/Summon/Summon_Monster" + mSummonBeast.summonBeastId + "_Lvup";
        }
        else
        {
            actionName = "Actions/hallscene/Summon/Summon_Monster" + mSummonBeast.summonBeastId + "_Get";
        }
        // The action's target objects are the mesh, the main camera and this control's GameObject,
        // in that order.
        mLastAction = AGE.ActionManager.Instance.PlayAction(actionName,
            true, false, new GameObject[] { mesh.gameObject, Camera.main.gameObject, this.gameObject });
        if (null != mLastAction && obj != null)
        {
            // Passes the beast position's layer to the action as "_Layer".
            mLastAction.SetRefParam("_Layer", obj.gameObject.layer);
        }
    }

    void MaterialListEffectHandler()
    {
        PlayAgeAction();
    }

    void MaterialListConfirmHandler()
    {
        summonBeastInfo.ConfirmClickHandler();
    }

    void MaterialListCancelHandler()
    {
    }

    /// <summary>
    /// The equip event maps to the info panel's diamond handler, while the unequip event below maps
    /// to its equip handler.
    /// </summary>
    protected void MaterialListEquipHandler()
    {
        summonBeastInfo.DiamondClickHandler();
    }

    void MaterialListUnEquipHandler()
    {
        summonBeastInfo.EquipClickHandler();
    }

    public GameObject GetNewbieGuideListItemGameObject(uint type)
    {
        return null;
    }
    public GameObject GetNewbieGuideStrengthenConfirmGameObject()
    {
        return materialList.GetNewbieGuideStrengthenConfirmGameObject();
    }

    /// <summary>
    /// Returns the info panel's follow button only when summonGrabInfo and the button are both
    /// non-null.
    /// </summary>
    public GameObject GetNewbieGuideEquipConfirmGameObject()
    {
        if (null != summonGrabInfo && null != summonBeastInfo.followBtn)
        {
            return summonBeastInfo.followBtn.gameObject;
        }
        return null;
    }

    /// <summary>
    /// Raises CompleteEvent for subscribers first, then recomputes the property totals so they
    /// match the changed beast data.
    /// </summary>
    void CompleteHandler()
    {
        if (CompleteEvent != null)
        {
            CompleteEvent();
        }

        this.RefreshAddProp();

    }

    public void onUpdateMesh()
    {

    }

    /// <summary>
    /// Stops the equip action and the common control's action, then hides both controls and the
    /// back button while the action plays.
    /// </summary>
    public void onPlayActionBegin()
    {
        ssLogger.Log("onPlayActionBegin run");
        summonBeastInfo.StopEquipAction();

        Singleton<UIHallManagerRegister>.GetInstance().summonBeastInfoCommonControl.StopAction();
        Singleton<UIHallManagerRegister>.GetInstance().summonBeastInfoCommonControl.visible = false;
        Singleton<UIHallManagerRegister>.GetInstance().summonBeastStrengthenControl.visible = false;
        Singleton<UIHallManagerRegister>.GetInstance().summonBeastInfoTabControl.backBtn.SetActive(false);
    }

    public void onPlayActionMiddle()
    {
        ssLogger.Log("onPlayActionMiddle run");

        Singleton<UIHallManagerRegister>.GetInstance().summonBeastInfoCommonControl.StopAction();
    }

    public void onPlayActionEnd()
    {
        ssLogger.Log("onPlayActionEnd run");


        // Stops the action started by PlayAgeAction before the hidden controls and the back button
        // are shown again.
        mLastAction.Stop();

        Singleton<UIHallManagerRegister>.GetInstance().summonBeastInfoCommonControl.visible = true;
        Singleton<UIHallManagerRegister>.GetInstance().summonBeastStrengthenControl.visible = true;
        Singleton<UIHallManagerRegister>.GetInstance().summonBeastInfoTabControl.backBtn.SetActive(true);

        summonBeastInfo.EffectComplete();

        // Refreshes the displayed model last, after the effect has been reported complete to the
        // info panel.
        Singleton<UIHallManagerRegister>.GetInstance().summonBeastInfoCommonControl.RefreshModel(mSummonBeast);
    }

    /// <summary>
    /// Stops any running action and clears both panels whenever the control is disabled.
    /// </summary>
    protected override void OnControlDisable()
    {
        if (null != mLastAction)
        {
            mLastAction.Stop();
            mLastAction = null;
        }

        summonBeastInfo.Clear();
        materialList.Clear();
    }

    /// <summary>
    /// Forwards the index to the grab info panel; returns null if that panel is not assigned.
    /// </summary>
    public GameObject GetNewbieGuideRobItem(int index)
    {
        if (null != summonGrabInfo)
        {
            return summonGrabInfo.GetNewbieGuideRobItem(index);
        }
        return null;
    }
}
