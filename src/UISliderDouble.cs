using UnityEngine;

/// <summary>
/// A progress bar of two sprites: the back shows the whole bar, the fore is filled to the
/// progress (its fillAmount).
/// </summary>
public class UISliderDouble : MonoBehaviour
{
    public UISprite sliderBack;

    public UISprite sliderFore;
}
