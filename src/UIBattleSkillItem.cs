using UnityEngine;

/// <summary>
/// A skill button of the battle screen: the skill of index skillIndex of the actor, in the skill
/// bar group. The tutorial may switch its clicks off and on.
/// </summary>
public class UIBattleSkillItem : MonoBehaviour
{
    public uint group;
    public uint skillIndex;

    [System.NonSerialized]
    public Actor actor;

    /// <summary>The tutorial lets it be clicked.</summary>
    public bool newbieGuideClickEnable = true;

    /// <summary>It takes clicks: the tutorial allows them and its actor lives.</summary>
    public bool GetNewbieGuideClickEnable()
    {
        return newbieGuideClickEnable && (actor == null || !actor.isDead);
    }

    /// <summary>The character ID of its actor (0: none).</summary>
    public uint actorID
    {
        get
        {
            if (actor == null || actor.CharacterInfo == null || actor.CharacterInfo.data == null)
            {
                return 0;
            }
            return actor.CharacterInfo.data.wID;
        }
    }
}
