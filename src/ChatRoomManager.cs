using Assets.Scripts.Common;

/// <summary>The chat rooms; isOpenVoice switches voice chat on (off on the store review build).</summary>
public class ChatRoomManager : MonoSingleton<ChatRoomManager>
{
    public static bool isOpenVoice;

    /// <summary>The id of the chat tab of the private chat with the role.</summary>
    public string FormartTabID(ulong roleID)
    {
        return "#private" + roleID;
    }
}
