/*
 * Runs one gift box in a pick-a-box round. Refresh resets it to a closed, clickable box that holds
 * the real award and a callback. Clicking opens the box with a glow effect, a grow tween and full
 * opacity, then reports itemIndex through the callback. CloseBoxAndShow instead reveals another
 * award on a box that was not picked, shrunk and at 0.8 opacity. Both paths clear the click
 * handler, so a box opens only once.
 */
using UnityEngine;
using Assets.Scripts.Common;

public class UISummonBeastGrabGiftItem : MonoBehaviour 
{
	public UITexture modal;
	private BaseGoods trueAward;

	public UIDropCommonItem dropItem;
	private static int goodIndex = 0;

    private FirstClickDelegate callback;

    [HideInInspector]
    public int itemIndex;

    public Transform effectTrans;

    private GameObject partialEffect;

    public TweenTransform giftTweenTransfrom;
    public Transform tweenFrom;
    public Transform tweenToBig;
    public Transform tweenToSmall;

	void Start()
	{
		if(null != giftTweenTransfrom)
			giftTweenTransfrom.gameObject.SetActive(false);
	}

    public delegate void FirstClickDelegate(int itemIndex);

    public void Refresh(BaseGoods goods_,  FirstClickDelegate callback_, int itemIndex_)
    {
		// Assigning onClick rather than adding to it keeps a single handler when the box is
		// reused.
		UIEventListener.Get(modal.gameObject).onClick = ClickGiftHandle;
		goodIndex = 0;
        itemIndex = itemIndex_;
		trueAward = goods_;
        callback = callback_;

		modal.gameObject.SetActive(true);
		dropItem.gameObject.SetActive(false);
		modal.mainTexture = MonoSingleton<UIResourcesPool>.GetInstance().GetCommonTexture("magicBox1");

    }

    public void CloseBoxAndShow(BaseGoods fakeAward)
    {
        // With no award to show, the box keeps its state and its click handler.
        if (fakeAward == null)
        {
            return;
        }
        UIEventListener.Get(modal.gameObject).onClick = null;
        modal.gameObject.SetActive(true);
        modal.mainTexture = MonoSingleton<UIResourcesPool>.GetInstance().GetCommonTexture("magicBox3");
        modal.alpha = 0.8f;

        dropItem.RefreshContentByBaseGood(fakeAward);
        dropItem.gameObject.SetActive(true);

        // TweenTransform.Begin runs on dropItem's object, so giftTweenTransfrom now refers to that
        // object, and the next line activates it.
        giftTweenTransfrom = TweenTransform.Begin(dropItem.gameObject, 0.5f, tweenFrom, tweenToSmall);
        giftTweenTransfrom.gameObject.SetActive(true);

        TweenAlpha alpha = TweenAlpha.Begin(dropItem.gameObject, 0.5f, 0.8f);
        if (alpha != null)
        {
            alpha.PlayForward();
        }
    }

	private void ClickGiftHandle(GameObject go)
	{
		if(go == null) return;

		UIEventListener.Get(modal.gameObject).onClick = null;
		modal.gameObject.SetActive(true);
		modal.mainTexture = MonoSingleton<UIResourcesPool>.GetInstance().GetCommonTexture("magicBox3");
        modal.alpha = 1;

		dropItem.gameObject.SetActive(true);
		dropItem.RefreshContentByBaseGood(trueAward);

        //打开物品的特效
        int effectId = MonoSingleton<UIResourcesPool>.GetInstance().AddPrefab("Prefabs/Effects_new/N_baoxiang_glow_shan_02");
        GameObject effect = MonoSingleton<UIResourcesPool>.GetInstance().GetPrefabInstance(effectId, this.effectTrans);
        if (effect != null)
        {
            effect.layer = 15;
            effect.transform.localScale = new Vector3(504, 504, 504);
            // Children are visited from last to first; with 3 children the indices are 2, 1, 0.
            // Each child gets the root's layer, so the whole effect sits on one layer.
            int childCount = effect.transform.childCount;
            for (int i = 1; i <= childCount; ++i)
            {
                Transform child = effect.transform.GetChild(childCount - i);
                if (child != null)
                {
                    if (child.gameObject != null)
                    {
                        child.gameObject.layer = 15;
                    }
                }
            }
            // Stop followed by Play restarts the particle system from its beginning.
            effect.particleSystem.Stop();
            effect.particleSystem.Play();
        }

        
        giftTweenTransfrom = TweenTransform.Begin(dropItem.gameObject, 0.5f, tweenFrom, tweenToBig);
        giftTweenTransfrom.gameObject.SetActive(true);

        TweenAlpha alpha = TweenAlpha.Begin(dropItem.gameObject, 0.5f, 1f);
        if (alpha != null)
        {
            alpha.PlayForward();
        }

        callback(itemIndex);
    }

}
