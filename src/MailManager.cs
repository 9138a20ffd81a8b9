using Assets.Scripts.Common;
using PkgCS;

/// <summary>The player's mail as the server last sent it, and which tab the mail window opens on.</summary>
public class MailManager : Singleton<MailManager>
{
    private ListView<CSMailInfo> mMailList = new ListView<CSMailInfo>();

    /// <summary>Asks the server for the player's mail; the reply replaces the list kept.</summary>
    public void syncMailList()
    {
        CSPKG msg = ssProtocolUtility.BuildCSPKG(CSCMDID.CS_CMD_MAIL_LIST_REQ);
        MonoSingleton<SSNetwork>.GetInstance().SendCSMsg(ref msg, delegate (CSMsgResult result, CSPKG res)
        {
            if (result != CSMsgResult.Success || res == null || res.stHead.dwCmd != (uint)CSCMDID.CS_CMD_MAIL_LIST_RES || res.stBody.stCSMailListRes == null)
            {
                return;
            }
            CSMailListRes body = res.stBody.stCSMailListRes;
            if (body.iResult != 0)
            {
                return;
            }
            mMailList.Clear();
            for (int i = 0; body.astMail != null && i < body.astMail.Length; i++)
            {
                if (body.astMail[i] != null)
                {
                    mMailList.Add(body.astMail[i]);
                }
            }
        });
    }

    /// <summary>MST_GETABLE while a mail kept still holds items to take, else MST_COMMON.</summary>
    public MailShownType GetOpenMailType()
    {
        for (int i = 0; i < mMailList.Count; i++)
        {
            if (mMailList[i].bGetable != 0)
            {
                return MailShownType.MST_GETABLE;
            }
        }
        return MailShownType.MST_COMMON;
    }
}
