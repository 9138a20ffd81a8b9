using UnityEngine;

/// <summary>
/// A link the player can follow out of a screen to another part of the game; LinkType names
/// where the link leads from (FamilyManager.BackToHall takes it).
/// </summary>
public class UIBattleFailLinkItem : MonoBehaviour
{
    public enum LinkType
    {
        /// <summary>Back to the hall.</summary>
        ToHall,
        /// <summary>Out of the guild (faction) side.</summary>
        eLinkFaction,
    }
}
