/// <summary>The chat rooms; isOpenVoice switches voice chat on (off on the store review build).</summary>
public class ChatRoomManager
{
    public static bool isOpenVoice;
}
