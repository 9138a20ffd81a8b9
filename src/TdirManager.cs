using Assets.Scripts.Common;
using TDir;
using UnityEngine;

/// <summary>
/// The server directory of the signed-in account: the servers by group, the ones the account has
/// roles on, the recommended ones and the last one logged into; and entering a chosen server.
/// </summary>
public class TdirManager : Singleton<TdirManager>
{
    private const string LastLoginKey = "lastLoginTdirId";

    public class TdirUrl
    {
        public int id;
        public string name;
        public string ip;
        public string port;
        public int statu;
        public int flag;
        public int roleCount;
    }

    public class TdirSvrGroup
    {
        public string name;
        public ListView<TdirUrl> tdirUrls = new ListView<TdirUrl>();
    }

    public static bool IsIOSCheckVersion;

    public ListView<TdirSvrGroup> SvrUrlList = new ListView<TdirSvrGroup>();
    public TdirSvrGroup OwnRoleList = new TdirSvrGroup();
    public TdirSvrGroup RecommondUrlList = new TdirSvrGroup();
    public TdirUrl LastLoginUrl;

    /// <summary>
    /// Reads the directory for the account again; false when it cannot be had.
    /// </summary>
    public bool Sync(string openId)
    {
        TdirDirectory directory = TdirService.Query(openId);
        if (directory == null)
        {
            return false;
        }
        SvrUrlList.Clear();
        OwnRoleList.tdirUrls.Clear();
        RecommondUrlList.tdirUrls.Clear();
        LastLoginUrl = null;
        int lastLoginId = PlayerPrefs.GetInt(LastLoginKey, directory.lastLoginId);
        foreach (TdirGroup group in directory.groups)
        {
            TdirSvrGroup svrGroup = new TdirSvrGroup();
            svrGroup.name = group.name;
            foreach (TdirServer server in group.servers)
            {
                TdirUrl url = new TdirUrl();
                url.id = server.id;
                url.name = server.name;
                url.ip = server.ip;
                url.port = server.port;
                url.statu = server.status;
                url.flag = server.flag;
                url.roleCount = server.roleCount;
                svrGroup.tdirUrls.Add(url);
                if (url.roleCount > 0)
                {
                    OwnRoleList.tdirUrls.Add(url);
                }
                if (server.recommended)
                {
                    RecommondUrlList.tdirUrls.Add(url);
                }
                if (url.id == lastLoginId)
                {
                    LastLoginUrl = url;
                }
            }
            SvrUrlList.Add(svrGroup);
        }
        return true;
    }

    public bool CheckTdirUrlValid(TdirUrl url)
    {
        return url != null && !string.IsNullOrEmpty(url.name) && !string.IsNullOrEmpty(url.ip);
    }

    /// <summary>
    /// The last server logged into, else the first recommended one, else the first one listed.
    /// </summary>
    public TdirUrl GetDefaultTdirUrl()
    {
        if (CheckTdirUrlValid(LastLoginUrl))
        {
            return LastLoginUrl;
        }
        if (RecommondUrlList.tdirUrls.Count > 0)
        {
            return RecommondUrlList.tdirUrls[0];
        }
        foreach (TdirSvrGroup group in SvrUrlList)
        {
            if (group.tdirUrls.Count > 0)
            {
                return group.tdirUrls[0];
            }
        }
        return null;
    }

    /// <summary>
    /// Points the network at the server, remembers it as the last one and asks it for the
    /// account's roles.
    /// </summary>
    public void EnterGame(TdirUrl url)
    {
        if (!CheckTdirUrlValid(url))
        {
            return;
        }
        SSNetwork.ConnectedIP = url.ip;
        SSNetwork.ConnectedPort = url.port;
        LastLoginUrl = url;
        PlayerPrefs.SetInt(LastLoginKey, url.id);
        Singleton<OnlineModule>.GetInstance().RequestPlayerList();
    }
}
