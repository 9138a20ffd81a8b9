using PkgCS;

/// <summary>Builds request packages.</summary>
public static class ssProtocolUtility
{
    /// <summary>
    /// A package for the command, with the command's request struct already in the body, so the
    /// caller only fills its fields.
    /// </summary>
    public static CSPKG BuildCSPKG(CSCMDID cmd)
    {
        CSPKG msg = new CSPKG();
        msg.stHead.dwCmd = (uint)cmd;
        switch (cmd)
        {
            case CSCMDID.CSCMDID_CHANGE_GUEST_NAME_REQ:
                msg.stBody.stCSChangeGuestNameReq = new CSChangeGuestNameReq();
                break;
            case CSCMDID.CSCMDC104:
                msg.stBody.stCSPlayerRoleListReq = new CSPlayerRoleListReq();
                break;
            case CSCMDID.CMD_CREATETROLE_REQ:
                msg.stBody.stCSCreatetRoleReq = new CSCreatetRoleReq();
                break;
            case CSCMDID.CSCMDC108:
                msg.stBody.stCSDelRoleReq = new CSDelRoleReq();
                break;
            case CSCMDID.CSCMDC106:
            case CSCMDID.CMD_ROLE_LOGIN_REQ:
                msg.stBody.stCSPlayerRoleLoginReq = new CSPlayerRoleLoginReq();
                break;
        }
        return msg;
    }
}
