/// <summary>
/// One chat-room message: who sent it and its text (which may hold face codes).
/// </summary>
public class ChatRoomMsgData
{
    public ulong roleID;
    public string content;
}
