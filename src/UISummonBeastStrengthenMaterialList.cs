/*
 * Material list for strengthening, or first summoning, a summon beast. Refresh picks an upgrade
 * row by ownership and level, rebuilds mSelectedDataList slot by slot from that row's fragments,
 * then lets the base class draw them. ShowEffect turns on item effects and the Animator.
 * FlyCompleteHandler turns them off again, then calls CompleteHandler and Clear. ShowBomb creates
 * one particle instance per slot under effectPoint, tracked by mIsParticleInit, and replays it on
 * later calls; Clear destroys those instances and resets the flags.
 */
using Assets.Scripts.Common;
using PkgData;
using UnityEngine;
public class UISummonBeastStrengthenMaterialList : UISummonBeastBaseMaterialList
{
    /// <summary>
    /// Resource paths of the particle prefabs, indexed by slot, read by ShowBomb.
    /// </summary>
    public string[] particlePath;
    /// <summary>
    /// One flag per selected slot, set once that slot's particle has been instantiated under
    /// effectPoint. It is sized in Initialize and reset in Clear.
    /// </summary>
    private bool[] mIsParticleInit;
    public override void Initialize(BaseItem[] selectedDataList)
    {
        base.Initialize(selectedDataList);
        // Sized to match the selected list, so Initialize must run before ShowBomb or Clear.
        this.mIsParticleInit = new bool[selectedDataList.Length];
    }

    public override void Refresh(SummonBeast summonBeast)
    {
        if (summonBeast == null)
        {
            return;
        }
        this.mSummonBeast = summonBeast;
        // An owned beast gets the strengthen caption and a visible equip button; any other beast
        // gets the summon caption and no equip button.
        if (MonoSingleton<SummonBeastManager>.GetInstance().HasSummonBeast(summonBeast.summonBeastId))
        {
            bool equipped = MonoSingleton<SummonBeastManager>.GetInstance().GetCurrentSummonBeastId() == summonBeast.summonBeastId;
            this.confirmButton.GetComponent<UIBaseButton>().SetText("強化");
            this.equipButton.SetActive(true);
        }
        else
        {
            this.confirmButton.GetComponent<UIBaseButton>().SetText("召喚");
            this.equipButton.SetActive(false);
        }
        SummonBeastUpgrade summonBeastUpgrade = null;
        // The upgrade row is chosen like this: owned below max uses Level + 1, owned at max uses
        // the current Level, and not owned uses level 1 of the data dwID. With max 10, level 4
        // reads row 5 and level 10 reads row 10. An unowned beast without data leaves the row
        // null, so every slot is cleared.
        uint summonBeastMaxLevel = Singleton<SummonBeastDataManager>.GetInstance().GetSummonBeastMaxLevel(summonBeast.summonBeastId);
        bool owned = MonoSingleton<SummonBeastManager>.GetInstance().HasSummonBeast(summonBeast.summonBeastId);
        if (owned)
        {
            if (summonBeast.Level == summonBeastMaxLevel)
            {
                summonBeastUpgrade = Singleton<SummonBeastDataManager>.GetInstance().GetSummonBeastUpgrade(summonBeast.summonBeastId, summonBeast.Level);
            }
            else
            {
                summonBeastUpgrade = Singleton<SummonBeastDataManager>.GetInstance().GetSummonBeastUpgrade(summonBeast.summonBeastId, summonBeast.Level + 1u);
            }
        }
        else if (summonBeast.summonBeastData != null)
        {
            summonBeastUpgrade = Singleton<SummonBeastDataManager>.GetInstance().GetSummonBeastUpgrade(summonBeast.summonBeastData.dwID, 1u);
        }
        if (this.mSelectedDataList != null)
        {
            for (int count = this.mSelectedDataList.Length, j = 0; j < count; j++)
            {
                // A slot past the fragment array, or one holding a null entry or a zero id,
                // becomes null, so the base refresh sees it as empty.
                if (summonBeastUpgrade != null && j < summonBeastUpgrade.astFragment.Length)
                {
                    SummonBeastFragmentItem summonBeastFragmentItem = summonBeastUpgrade.astFragment[j];
                    if (summonBeastFragmentItem != null && summonBeastFragmentItem.dwID != 0u)
                    {
                        uint baseGoodsNum = MonoSingleton<BackpackManager>.GetInstance().GetBaseGoodsNum(summonBeastFragmentItem.dwID, BaseGoods.GoodsType.kSummonChip);
                        // summonBeast.Level == summonBeastMaxLevel 增加限制，可能出现召唤兽等级超过配置表上限
                        if (summonBeast.Level == summonBeastMaxLevel && owned)
                        {
                            // An owned beast at max level lists each fragment with count 0 instead
                            // of dwNum. An unowned beast at that level still uses dwNum.
                            this.mSelectedDataList[j] = new BaseItem(summonBeastFragmentItem.dwID, 0u);
                        }
                        else
                        {
                            this.mSelectedDataList[j] = new BaseItem(summonBeastFragmentItem.dwID, summonBeastFragmentItem.dwNum);
                        }
                    }
                    else
                    {
                        this.mSelectedDataList[j] = null;
                    }
                }
                else
                {
                    this.mSelectedDataList[j] = null;
                }
            }
        }
        // Runs after the list is rebuilt, so the base class draws the updated slots.
        base.Refresh(summonBeast);
    }

    public override void ShowEffect()
    {
        // Only items that hold data get their effect turned on. Enabling the Animator starts
        // playback, and FlyCompleteHandler disables it again.
        for (int count = this.itemList.Length, j = 0; j < count; j++)
        {
            UISummonBeastBaseMaterialListItem item = this.itemList[j];
            if (item != null && item.data != null)
            {
                item.SetEffectVisible(true);
            }
        }
        base.GetComponent<Animator>().enabled = true;
    }

    private void FlyCompleteHandler()
    {
        // Turns off the Animator and item effects first, then runs CompleteHandler before Clear
        // empties the items and particles.
        base.GetComponent<Animator>().enabled = false;
        for (int count = this.itemList.Length, j = 0; j < count; j++)
        {
            UISummonBeastBaseMaterialListItem item = this.itemList[j];
            if (item != null && item.data != null)
            {
                item.SetEffectVisible(false);
            }
        }
        this.CompleteHandler();
        this.Clear();
    }

    private void ShowBomb(int index)
    {
        // The first call for a slot loads and instantiates the prefab; later calls replay the
        // ParticleSystem on effectPoint's child at the same index. If the load fails, the flag
        // stays false and the next call tries again.
        if (index >= 0 && index < this.mIsParticleInit.Length && !this.mIsParticleInit[index])
        {
            GameObject particlePrefab = ResourceLoader.Load(this.particlePath[index]) as GameObject;
            if (particlePrefab != null)
            {
                // The widget gets depth 20 and is refreshed before instantiation, so the
                // instantiated copy carries that setup.
                UIParticleWidget particleWidget = particlePrefab.AddComponent<UIParticleWidget>();
                if (particleWidget != null)
                {
                    particleWidget.depth = 20;
                    particleWidget.Refresh();
                    UITools.Instantiate(particlePrefab, this.effectPoint, false, true, true);
                    this.mIsParticleInit[index] = true;
                }
            }
        }
        else
        {
            this.effectPoint.GetChild(index).GetComponent<ParticleSystem>().Play(true);
        }
        // effectPoint is shown on both paths; Clear hides it again.
        this.effectPoint.gameObject.SetActive(true);
    }
    public GameObject GetNewbieGuideStrengthenConfirmGameObject()
    {
        return confirmButton;
    }

    /// <summary>
    /// Only index 0 maps to the equip button; any other index returns null.
    /// </summary>
    public GameObject GetNewbieGuideEquipConfirmGameObject(uint index)
    {
        if(index == 0)
        {
            return equipButton;
        }

        else
        {
            return null;
        }
    }
    /// <summary>
    /// Clears every item, destroys every particle under effectPoint, resets all particle flags so
    /// the next ShowBomb creates them again, and hides effectPoint.
    /// </summary>
    public void Clear()
    {
        int count = this.itemList.Length;
        for (int i = 0; i < count; i++)
        {
            UISummonBeastBaseMaterialListItem item = this.itemList[i];
            if (null != item)
            {
                item.Clear();
            }
        }
        for (int j = 0; j < this.effectPoint.childCount; j++)
        {
            // Unity's Object.Destroy takes effect at the end of the frame, so childCount does not
            // shrink while this loop runs.
            Object.Destroy(this.effectPoint.GetChild(j).gameObject);
        }
        count = this.mIsParticleInit.Length;
        for (int k = 0; k < count; k++)
        {
            this.mIsParticleInit[k] = false;
        }
        this.effectPoint.gameObject.SetActive(false);
    }
}
