/*
 * Shows one finished composed result through the embedded bag item, which Refresh fills with all
 * option flags off and no callback, and hides the whole panel when its click listener fires.
 */
using Assets.Scripts.Common;

public class UIFusionComposeFinishPanel : UnityEngine.MonoBehaviour
{
    public UIEventListener clickListener;

    public UIFusionCollectionBagItem item;

    private void Awake()
    {
        this.clickListener.onClick = new UIEventListener.VoidDelegate(this.OnHancleClick);
    }

    private void OnHancleClick(UnityEngine.GameObject go)
    {
        base.gameObject.SetActive(false);
    }

    public void Refresh(FusionCollectionBagItemData data)
    {
        this.item.RefreshContent(data, false, false, false, null);
    }
}
