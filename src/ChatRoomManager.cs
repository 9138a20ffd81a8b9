using Assets.Scripts.Common;

/// <summary>The chat rooms; isOpenVoice switches voice chat on (off on the store review build).</summary>
public class ChatRoomManager : MonoSingleton<ChatRoomManager>
{
    public static bool isOpenVoice;

    /// <summary>A guild chat message was said by a player on the guild map (shown over their head).</summary>
    public event System.Action<ChatRoomMsgData> familyMsgInSceneEvent;

    /// <summary>The id of the chat tab of the private chat with the role.</summary>
    public string FormartTabID(ulong roleID)
    {
        return "#private" + roleID;
    }
}
