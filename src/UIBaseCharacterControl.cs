using UnityEngine;

/// <summary>
/// A control that shows one character: Refresh(character) binds it, and the subclass draws it.
/// </summary>
public class UIBaseCharacterControl : UIBaseControl
{
    /// <summary>The character the control shows; set by Refresh.</summary>
    protected Character _character = null;

    /// <summary>Binds the control to a character; subclasses redraw after calling or replacing this.</summary>
    public virtual void Refresh(Character character)
    {
        _character = character;
    }
}
