using UnityEngine;

/// <summary>
/// The leader's detail view: the character's level and the button that confirms an advance.
/// EffectComplete shows the data again once an advance or awakening effect has played.
/// </summary>
public class UILeaderDetailControl : UIBaseControl
{
    public UILabel levelLabel;

    public GameObject confirmButton;

    /// <summary>The character shown (set by whoever opens the view).</summary>
    public Character character;

    protected override void OnIntializeRepeat()
    {
        Refresh();
    }

    public override void Refresh()
    {
        if (levelLabel != null)
        {
            levelLabel.text = character != null ? character.Level.ToString() : string.Empty;
        }
    }

    public GameObject GetNewbieGuideConfirmGameObject()
    {
        return confirmButton;
    }

    /// <summary>The advance (or awakening) effect has finished playing: shows the new data.</summary>
    public void EffectComplete()
    {
        Refresh();
    }
}
