using UnityEngine;

/// <summary>
/// Combines a teammate from its fragments: the button that confirms it. The combine effect
/// follows the confirmation; EffectCompleteEvent is raised once it is over.
/// </summary>
public class UITeammateCombineControl : UIBaseControl
{
    public delegate void EffectDelegate();

    public event EffectDelegate EffectCompleteEvent;

    public GameObject confirmButton;

    /// <summary>The combine effect; it plays for effectTime seconds.</summary>
    public GameObject effect;

    public float effectTime = 1f;

    protected override void OnPreInitialize()
    {
        if (confirmButton != null)
        {
            UIEventListener.Get(confirmButton).onClick = ConfirmClickHandler;
        }
    }

    protected override void OnIntializeRepeat()
    {
        if (effect != null)
        {
            effect.SetActive(false);
        }
    }

    public override void OnBack()
    {
        controlEnabled = false;
    }

    public GameObject GetNewbieGuideConfirmGameObject()
    {
        return confirmButton;
    }

    private void ConfirmClickHandler(GameObject go)
    {
        if (effect != null)
        {
            effect.SetActive(true);
        }
        Invoke("EffectComplete", effectTime);
    }

    private void EffectComplete()
    {
        if (effect != null)
        {
            effect.SetActive(false);
        }
        if (EffectCompleteEvent != null)
        {
            EffectCompleteEvent();
        }
    }
}
