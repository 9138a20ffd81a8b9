/*
 * One role button on the create screen. Awake loads its head textures by iconID. The selected
 * property swaps which background is shown and starts the slash effect when the button is
 * selected.
 */
using UnityEngine;

public class UICreateRoleItem : MonoBehaviour {
    public GameObject background;
    public GameObject selectedBackground;

	public TweenPosition m_EffectSlashPosTweener;		//slash
	public TweenAlpha m_EffectSlashAlphaTweener;        //slash

	public TweenAlpha m_EffectGlowAlphaTweener;     // brust flashing
	public TweenScale m_EffectGlowScaleTweener;         // effect scale

	public TweenAlpha m_EffectBreath;  // breathing

    public int iconID = 0;
	private bool m_Selected = false;

	void Awake()
	{
		selectedBackground.gameObject.SetActive(false);
		// When iconID is 0 the prefab textures are kept. iconID 3 loads
		// "ChooseRoleScene/Icon/3_choose" and "3_unchoose".
		if(iconID != 0)
		{
			selectedBackground.gameObject.transform.Find("Head").GetComponent<UITexture>().mainTexture = ResourceLoader.Load(string.Format("ChooseRoleScene/Icon/{0}_choose", iconID)) as Texture2D;
			background.gameObject.transform.Find("Head").GetComponent<UITexture>().mainTexture = ResourceLoader.Load(string.Format("ChooseRoleScene/Icon/{0}_unchoose", iconID)) as Texture2D;
		}
	}

    public void RefreshContent(string labelString, Texture2D texture, bool isLock)
    {
        // A locked item has its BoxCollider turned off, so NGUI sends it no clicks.
        if (isLock)
        {
            GetComponent<BoxCollider>().enabled = false;
        }
        else
        {
            GetComponent<BoxCollider>().enabled = true;
        }
    }

	public bool selected
	{
		set
		{
			m_Selected = value;
			background.gameObject.SetActive(!value);
			selectedBackground.gameObject.SetActive(value);

			// The effect runs only on selecting, not on deselecting.
			if(value)
			{
				PlayEffectSlash ();
			}
		}
		get
		{
			return m_Selected;
		}
	}
	//==========
	//==========
	public void PlayEffectSlash()
	{
	}
}
