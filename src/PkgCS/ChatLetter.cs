namespace PkgCS
{
    /// <summary>
    /// CS_CMD_CHAT_LETTER_MSG_REQ: a chat letter of kind dwType (6: a request to chat privately with
    /// a player who is not a friend); stMsg holds the part of that kind.
    /// </summary>
    public class CSChatLetterMsgSendReq
    {
        public uint dwType;
        public ChatLetterMsgSendUnion stMsg;
    }

    /// <summary>The kind-dependent part of a chat letter.</summary>
    public class ChatLetterMsgSendUnion
    {
        public ChatLetterMsgSend_ReqPrivate stReqPrivate;
    }

    /// <summary>A request to chat privately: the player asked.</summary>
    public class ChatLetterMsgSend_ReqPrivate
    {
        public ChatRoleInfo stRoleInfo;
    }

    /// <summary>A player in chat: platform account and role id.</summary>
    public class ChatRoleInfo
    {
        public byte[] szOpenID = new byte[0];
        public ulong ullRoleID;
    }

    /// <summary>CS_CMD_CHAT_MSG_SEND_RES: 0 when the chat letter went out, else an error code.</summary>
    public class CSChatMsgSendRes
    {
        public int iResult;
    }
}
