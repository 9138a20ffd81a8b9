namespace PkgCS
{
    /// <summary>
    /// One package between the client and the game server: the head names the command, the body
    /// holds the request or response struct of that command (the other body members stay null).
    /// </summary>
    public class CSPKG
    {
        public CSPKGHead stHead = new CSPKGHead();
        public CSPKGBody stBody = new CSPKGBody();
    }

    public class CSPKGHead
    {
        /// <summary>A CSCMDID value.</summary>
        public uint dwCmd;
    }

    /// <summary>One member per request/response struct, named as the callers read them.</summary>
    public class CSPKGBody
    {
        // Guest account rename
        public CSChangeGuestNameReq stCSChangeGuestNameReq;
        public CSChangeGuestNameRes stCSChangeGuestNameRes;

        // Role list: list, create, delete, log in
        public CSPlayerRoleListReq stCSPlayerRoleListReq;
        public CSPlayerRoleListRes stCSPlayerRoleListRes;
        public CSCreatetRoleReq stCSCreatetRoleReq;
        public CSCreatetRoleRes stCSCreatetRoleRes;
        public CSDelRoleReq stCSDelRoleReq;
        public CSDelRoleRes stCSDelRoleRes;
        public CSPlayerRoleLoginReq stCSPlayerRoleLoginReq;
        public CSPlayerRoleLoginRes stCSPlayerRoleLoginRes;
    }
}
