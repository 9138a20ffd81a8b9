/*
 * Gives typed access, through a plain singleton, to panels held by the UIFamilyManager
 * MonoSingleton. Callers get the same objects as reading the manager's fields directly, but
 * already cast to the concrete control class. Each property looks the manager up on every read and
 * caches nothing. Because the cast uses as, a property returns null when the stored object is not
 * of the declared type.
 */
using Assets.Scripts.Common;
using UnityEngine;

public class UIFamilyManagerRegister : Singleton<UIFamilyManagerRegister>
{

	public UIFamilyCreateControl familyCreateControl
	{
		get
		{
			return MonoSingleton<UIFamilyManager>.GetInstance().familyCreateControl as UIFamilyCreateControl;
		}
	}

	public UIFamilyListTabControl familyListTabControl
	{
		get
		{
			return MonoSingleton<UIFamilyManager>.GetInstance().familyListTabControl as UIFamilyListTabControl;
		}
	}

	public UIMyFamilyTabControl myFamilyTabControl
	{
		get
		{
			return MonoSingleton<UIFamilyManager>.GetInstance().myFamilyTabControl as UIMyFamilyTabControl;
		}
	}


    public UIFamilyMapMainControl familyMapMainControl
	{
		get
		{
			return MonoSingleton<UIFamilyManager>.GetInstance().familyMapMainControl as UIFamilyMapMainControl;
		}
	}

    public UIRewardGoodsPanel familyRewardGoodsPanel
    {
        get
        {
            // Reads the manager field familyDacneRewardGoodsPanel, whose name differs from this
            // property's name.
            return MonoSingleton<UIFamilyManager>.GetInstance().familyDacneRewardGoodsPanel as UIRewardGoodsPanel;
        }
    }

	public UICountdownFinishPanel familyCountdownFinishPanel
	{
		get
		{
			return MonoSingleton<UIFamilyManager>.GetInstance().familyCountDownTaskFinishPanel as UICountdownFinishPanel;
		}
	}

	/// <summary>
	/// The backpack, sell, exp-book, teammate and gift-member panels below also come from
	/// UIFamilyManager and from no other manager.
	/// </summary>
	public UIBackPackTabControl backPackTabControl
	{
		get
		{
			return MonoSingleton<UIFamilyManager>.GetInstance().backPackTabControl as UIBackPackTabControl;
		}
	}

	public UIBackPackCollectionControl backPackCollectionControl
	{
		get
		{
			return MonoSingleton<UIFamilyManager>.GetInstance().backPackCollectionControl as UIBackPackCollectionControl;
		}
	}

	public UIBackPackSellItemControl backPackSellItemControl
	{
		get
		{
			return MonoSingleton<UIFamilyManager>.GetInstance().backPackSellItemControl as UIBackPackSellItemControl;
		}
	}

    public UIExpBookUseControl ExpBookUseControl
    {
        get
        {
            return MonoSingleton<UIFamilyManager>.GetInstance().ExpBookUseControl as UIExpBookUseControl;
        }
    }

    public UITeammateItemDungeonControl teammateItemDungeonControl
    {
        get
        {
            return MonoSingleton<UIFamilyManager>.GetInstance().teammateItemDungeonControl as UITeammateItemDungeonControl;
        }
    }

    public UIFamilyGiftSelectMemberControl familyGiftSelectMemberControl
    {
        get
        {
            return MonoSingleton<UIFamilyManager>.GetInstance().familyGiftSelectMemberControl as UIFamilyGiftSelectMemberControl;
        }
    }

    

}
