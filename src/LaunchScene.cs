/*
 * Runs the launch screen from startup until the game is entered. Start downloads a notice text and
 * an announcement text, hooks up button and online-module callbacks, reads the server type, and
 * sets up the version labels, the network check and the hall music. The player must accept the
 * notice before anything else can start. The MD5 of the accepted text is appended to a file under
 * persistentDataPath, so the same text is not asked for again. TabStartClick, AgreeNoticeClick and
 * the two notice-box callbacks all lead into StartUpdate, which either runs CheckUpdate (handing
 * PrepareToLogin to the update strategy as its callback) or calls PrepareToLogin directly. The
 * serverType read during Start steers most branches, so it must be set before any of these
 * handlers run.
 */
using Assets.Scripts.Common;
using PkgCS;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using UnityEngine;
using Debug = UnityEngine.Debug;

public class LaunchScene : MonoBehaviour
{
    /// <summary>
    /// One server entry. SelectedSvr copies its ip, port and QQAppID into the network and platform
    /// settings when that server is chosen.
    /// </summary>
    public struct IpInfo
    {
        public string ip;

        public string port;

        public string QQAppID;

        public string GM;

        public IpInfo(string ipIn, string portIn, string qqappID, string GMtag)
        {
            this.ip = ipIn;
            this.port = portIn;
            this.QQAppID = qqappID;
            this.GM = GMtag;
        }
    }

    private const float MAX_LOADBUNDLE_WAITING_SEC = 30f;

    public GameObject uiQQLoginPanel;

    public UIInput uiUin;

    public UIInput uiPWD;

    public UIPopupList list;

    public GameObject uiLoginBtn;

    public GameObject uiCancelBtn;

    public GameObject BackTexture;

    public GameObject TitleTexture;

    /// <summary>
    /// Index of the server chosen through SelectedSvr. ClickEnterGame saves it as
    /// lastLoginServerIndex.
    /// </summary>
    private int m_toolbarInt;

    /// <summary>
    /// Index whose settings were last applied. Because it starts at -1, the first call to
    /// SelectedSvr always applies its server, even for index 0.
    /// </summary>
    private int m_toolbarLast = -1;

    /// <summary>
    /// Server entries keyed by the same index as listName. SelectedSvr reads the entry at
    /// m_toolbarInt for every index whose name is not one of the two offline names.
    /// </summary>
    private DictionaryView<int, LaunchScene.IpInfo> ipList;

    /// <summary>
    /// Display names that share indexes with ipList. SelectedSvr compares them to the offline names
    /// to choose between offline mode and a network server.
    /// </summary>
    private List<string> listName;

    public TextAsset ipText;

    public GameObject QQLogin;

    public GameObject WeixinLogin;

    public GameObject RestoreFromMailBtn;

    public GameObject RefundBtn;

    public GameObject WebSite;

    public GameObject DeleteBtn;

    public GameObject GuestLogin;

    public GameObject BattleSimulate;

    public UIGridExtended btnGrid;

    public GameObject btns;

    private List<string> mUsers;

    private List<string> mPwds;

    private ServerType serverType;

    private UpdateCfg serverList;

    public UILabel appVersion;

    public UILabel buildVersion;

    public UIGridExtended gridExtend;

    public UILabel noticeTitle;

    public UILabel noticeContent;

    public UIScrollBar noticeScrollBar;

    public GameObject noticePanel;

    public UIEventListener agreeNotice;

    public UIEventListener refuseNotice;

    public GameObject TabToStartPanel;

    public UIEventListener startEvent;

    /// <summary>
    /// Announcement text set by DownloadAnouncementFinished. An empty value means no announcement,
    /// and the start flow then skips the announcement box.
    /// </summary>
    private string anouncementContent;

    /// <summary>
    /// Default notice address. Start overwrites it based on server type before the download begins.
    /// </summary>
    public string noticeCdnUrl = "https://cdn.game.example/images/Provision.txt";

    public string anouncementUrl = "https://cdn.game.example/images/Anouncement.txt";

    /// <summary>
    /// Seconds the WeixinLogin collider stays disabled after a click, before SetEnableBindMail
    /// turns it back on.
    /// </summary>
    private float clickBindMailInterval = 5f;

    /// <summary>
    /// Seconds the RestoreFromMailBtn collider stays disabled after a click, before
    /// SetEnableReastoreMail turns it back on.
    /// </summary>
    private float clickRestoreMailInterval = 5f;

    private bool mGuestLoginEnable = true;

    private Quaternion loadingQuaternion;

    /// <summary>
    /// Degrees added per frame, not per second, because Update applies it without deltaTime. At 60
    /// frames per second, the default -20 turns the circle 1200 degrees each second.
    /// </summary>
    public float rotationSpeed = -20f;

    /// <summary>
    /// File name passed to TestFirstExtractPath in CheckUpdate to find out whether a first extract
    /// package is present.
    /// </summary>
    private string s_firstifs = "first.png";

    private static UIMessageBox.CancelDelegate ba;

    /// <summary>
    /// Hashes the current notice text and looks for that hash among the lines of NoticeMD5.txt,
    /// which AgreeNoticeClick appends to. A missing file or an empty file counts as not accepted.
    /// Any change to the notice text gives a new hash, so the player is asked again.
    /// </summary>
    private bool IsHaveAgreeNotice()
    {
        string noticeMD5Path = Application.persistentDataPath + "/NoticeMD5.txt";
        string noticeMD5 = this.ToMD5(this.noticeContent.text);
        if (!File.Exists(noticeMD5Path))
        {
            return false;
        }
        // ReadAllLines splits on line breaks, so each hash written with its trailing newline comes
        // back as its own entry. The match is exact and case-sensitive against ToMD5's uppercase
        // hex, and duplicate lines do no harm because the loop returns on the first match.
        string[] acceptedMD5s = File.ReadAllLines(noticeMD5Path);
        if (acceptedMD5s.Length == 0)
        {
            return false;
        }
        for (int i = 0; i < acceptedMD5s.Length; i++)
        {
            if (acceptedMD5s[i].Equals(noticeMD5))
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// True only after a successful announcement download that produced non-empty text.
    /// </summary>
    private bool IsHaveGameAnnouncement()
    {
        if (string.IsNullOrEmpty(this.anouncementContent))
        {
            return false;
        }
        return true;
    }

    private void Start()
    {
        FoxPlugin.sendStartSession();
        if (this.BattleSimulate != null)
        {
            this.BattleSimulate.SetActive(false);
        }
        // Server type 1 picks the _stg variants of both text files. Any other type, or a null
        // server type, uses the regular files.
        ServerType currentServerType = ServerType.GetServerType();
        if (currentServerType != null && currentServerType.type == 1)
        {
            this.noticeCdnUrl = "https://cdn.game.example/images/Provision_stg.txt";
        }
        else
        {
            this.noticeCdnUrl = "https://cdn.game.example/images/Provision.txt";
        }
        // Cleared before the download starts. If the download fails, DownloadFinished returns
        // without touching the text or the start panel.
        this.noticeContent.text = string.Empty;
        ImageUtil noticeLoader = Singleton<ImageUtil>.GetInstance();
        string noticeUrl = this.noticeCdnUrl;
        ImageUtil.DownLoadCallBack noticeCallback = new ImageUtil.DownLoadCallBack(this.DownloadFinished);
        // Both downloads run as coroutines on the UIResourcesPool singleton, not on this
        // component. Their callbacks arrive some time after Start has returned.
        MonoSingleton<UIResourcesPool>.GetInstance().StartCoroutine(noticeLoader.DownloadTxtFile(noticeUrl, noticeCallback));
        if (currentServerType != null && currentServerType.type == 1)
        {
            this.anouncementUrl = "https://cdn.game.example/images/Anouncement_stg.txt";
        }
        else
        {
            this.anouncementUrl = "https://cdn.game.example/images/Anouncement.txt";
        }
        this.anouncementContent = string.Empty;
        ImageUtil announceLoader = Singleton<ImageUtil>.GetInstance();
        string announceUrl = this.anouncementUrl;
        ImageUtil.DownLoadCallBack announceCallback = new ImageUtil.DownLoadCallBack(this.DownloadAnouncementFinished);
        MonoSingleton<UIResourcesPool>.GetInstance().StartCoroutine(announceLoader.DownloadTxtFile(announceUrl, announceCallback));
        this.agreeNotice.onClick = new UIEventListener.VoidDelegate(this.AgreeNoticeClick);
        this.refuseNotice.onClick = new UIEventListener.VoidDelegate(this.RefuseNoticeClice);
        this.startEvent.onClick = new UIEventListener.VoidDelegate(this.TabStartClick);
        // These two subscriptions are removed in OnDestroy. Without that, the singleton would keep
        // calling into this component after it is destroyed.
        Singleton<OnlineModule>.GetInstance().EnterGameEvent += new OnlineModule.OnlineModuleDelegate(this.LoginResult);
        Singleton<OnlineModule>.GetInstance().AuthorEvent += new OnlineModule.OnlineModuleDelegate(this.AuthorResult);
        Singleton<OnlineModule>.GetInstance().IsOfflineMode = false;
        // The login buttons stay hidden until a notice handler or PrepareToLoginCoroutine calls
        // SetBtnState(true).
        this.SetBtnState(false);
        this.DestroyBootSceneBackground();
        UIEventListener.Get(this.uiLoginBtn).onClick = new UIEventListener.VoidDelegate(this.ClickLoginBtn);
        UIEventListener.Get(this.uiCancelBtn).onClick = new UIEventListener.VoidDelegate(this.ClickCancelBtn);
        // A reading of zero or less is treated as unknown and skips the warning. Otherwise the
        // toast appears when free memory is at or below Boot's memWarningValue.
        long availableMemory = WGPlugin.WGGetAvaMemory();
        if (availableMemory > 0L && MonoSingleton<Boot>.GetInstance().memWarningValue >= availableMemory)
        {
            WGPlugin.ToastMessage(Localization.instance.Get("MemoryWarningMsg"));
        }
        Singleton<AuthManager>.GetInstance().InitIMSDK();
        // This sets serverType, which StartUpdate, the notice handlers and the login coroutine
        // read later. It must stay ahead of any path that can reach them.
        this.CheckServerType();
        this.RefreshVersionText();
        this.CheckNetWork();
        Singleton<FMODSoundManager>.GetInstance().InitializeBankListAndDataBin();
        Singleton<FMODSoundManager>.GetInstance().LoadBank("music_bgm_hall.strings.bank");
        Singleton<FMODSoundManager>.GetInstance().LoadBank("music_bgm_hall.bank");
        Singleton<FMODSoundManager>.GetInstance().PlayBGMSound(SOUND_TYPE_MACRO.SOUND_EXIBITION, 0);
        this.RefundBtn.SetActive(false);
        // The refund button appears only when the current time, as seconds from
        // ConvertDateTimeInt, is strictly greater than the configured constant. For example, a
        // constant of 1000 shows the button at second 1001 and hides it at 1000. The cast to uint
        // drops the fractional seconds.
        uint constantValue = Singleton<GlobalConstantDataManager>.GetInstance().GetConstantValue(CONF_CONSTANT_VALUE_ID_MACRO.CONFCON_DISPLAY_REFUND_BTN_DATE_LINE_STAMP);
        uint num2 = (uint)LaunchScene.ConvertDateTimeInt(DateTime.Now);
        if (num2 > constantValue)
        {
            this.RefundBtn.SetActive(true);
        }
    }

    /// <summary>
    /// The epoch, which has Unspecified kind, is treated as UTC and converted to local time.
    /// Subtracting it from a local time such as DateTime.Now therefore gives Unix seconds. A UTC
    /// argument would instead be off by the zone offset.
    /// </summary>
    public static double ConvertDateTimeInt(DateTime time)
    {
        double result = 0.0;
        DateTime d = TimeZone.CurrentTimeZone.ToLocalTime(new DateTime(1970, 1, 1));
        result = (time - d).TotalSeconds;
        return result;
    }

    /// <summary>
    /// On success, shows the notice and its title, and opens the tap-to-start panel if this exact
    /// text has not been accepted yet. On failure, both the labels and the panel are left
    /// unchanged.
    /// </summary>
    private void DownloadFinished(string downloadedText, bool suc)
    {
        if (!suc)
        {
            return;
        }
        this.noticeContent.text = downloadedText;
        this.noticeTitle.text = Localization.instance.Get("Notice_Rule_Title");
        if (!this.IsHaveAgreeNotice() && this.TabToStartPanel != null)
        {
            this.TabToStartPanel.SetActive(true);
        }
    }

    /// <summary>
    /// On failure, anouncementContent stays empty, so IsHaveGameAnnouncement reports no
    /// announcement.
    /// </summary>
    private void DownloadAnouncementFinished(string downloadedText, bool suc)
    {
        if (!suc)
        {
            return;
        }
        this.anouncementContent = downloadedText;
    }

    /// <summary>
    /// Hashes the UTF-8 bytes and writes each of the 16 digest bytes as two uppercase hex digits,
    /// giving a 32-character string. For example, byte 0x0A becomes "0A". IsHaveAgreeNotice
    /// compares these strings as stored in the file.
    /// </summary>
    private string ToMD5(string str)
    {
        MD5CryptoServiceProvider md5 = new MD5CryptoServiceProvider();
        byte[] hash = md5.ComputeHash(Encoding.UTF8.GetBytes(str));
        if (hash != null)
        {
            StringBuilder stringBuilder = new StringBuilder();
            for (int i = 0; i < hash.Length; i++)
            {
                stringBuilder.Append(hash[i].ToString("X2"));
            }
            return stringBuilder.ToString();
        }
        return string.Empty;
    }

    /// <summary>
    /// With an announcement present, shows it and leaves the update flow to NoticeConfirmClick.
    /// Without one, starts the update straight away. In both cases it hides the panels and records
    /// the accepted hash, so IsHaveAgreeNotice returns true on later visits.
    /// </summary>
    private void AgreeNoticeClick(GameObject go)
    {
        if (this.IsHaveGameAnnouncement())
        {
            MonoSingleton<UICommonManager>.GetInstance().noticeBoxControl.ShowMessage(UINoticeBox.Type.OK, Localization.instance.Get("Anouncement_Japan"), this.anouncementContent, string.Empty, string.Empty, new UINoticeBox.ConfirmDelegate(this.NoticeConfirmClick), null, null);
        }
        else
        {
            this.StartUpdate();
            this.SetBtnState(true);
            // Runs only on the first entry, and only when the update control exists. With
            // checkUpdate 1, it logs in immediately, hides the update label and marks the update
            // as done. Other values show the label instead. Clearing the flag limits this block to
            // once per Boot.
            if (MonoSingleton<Boot>.GetInstance().m_isFirstTimeEnterGame && MonoSingleton<UICommonManager>.GetInstance().gameUpdateControl != null)
            {
                if (this.serverType.checkUpdate == 1)
                {
                    Singleton<OnlineModule>.GetInstance().Login(null, null);
                    MonoSingleton<UICommonManager>.GetInstance().gameUpdateControl.label.gameObject.SetActive(false);
                    MonoSingleton<Boot>.GetInstance().IsUpdateSuccess = true;
                }
                else
                {
                    MonoSingleton<UICommonManager>.GetInstance().gameUpdateControl.label.gameObject.SetActive(true);
                }
                MonoSingleton<Boot>.GetInstance().m_isFirstTimeEnterGame = false;
            }
        }
        this.noticePanel.SetActive(false);
        this.TabToStartPanel.SetActive(false);
        // The hash is appended every time, so accepting the same text twice adds a duplicate line.
        string noticeMD5Path = Application.persistentDataPath + "/NoticeMD5.txt";
        string noticeMD5 = this.ToMD5(this.noticeContent.text);
        // The hash and its newline are written by separate appends. Both must reach the file for
        // ReadAllLines to keep entries apart.
        File.AppendAllText(noticeMD5Path, noticeMD5);
        File.AppendAllText(noticeMD5Path, "\n");
    }

    /// <summary>
    /// Callback for the announcement box opened by AgreeNoticeClick. It runs the same steps as that
    /// method's no-announcement branch once the box is confirmed.
    /// </summary>
    private void NoticeConfirmClick(UINoticeBox mb)
    {
        this.StartUpdate();
        this.SetBtnState(true);
        if (MonoSingleton<Boot>.GetInstance().m_isFirstTimeEnterGame && MonoSingleton<UICommonManager>.GetInstance().gameUpdateControl != null)
        {
            if (this.serverType.checkUpdate == 1)
            {
                Singleton<OnlineModule>.GetInstance().Login(null, null);
                MonoSingleton<UICommonManager>.GetInstance().gameUpdateControl.label.gameObject.SetActive(false);
                MonoSingleton<Boot>.GetInstance().IsUpdateSuccess = true;
            }
            else
            {
                MonoSingleton<UICommonManager>.GetInstance().gameUpdateControl.label.gameObject.SetActive(true);
            }
            MonoSingleton<Boot>.GetInstance().m_isFirstTimeEnterGame = false;
        }
    }

    /// <summary>
    /// Callback for the announcement box opened by TabStartClick. Its steps are identical to
    /// NoticeConfirmClick.
    /// </summary>
    private void NoticeConfirmClose(UINoticeBox mb)
    {
        this.StartUpdate();
        this.SetBtnState(true);
        if (MonoSingleton<Boot>.GetInstance().m_isFirstTimeEnterGame && MonoSingleton<UICommonManager>.GetInstance().gameUpdateControl != null)
        {
            if (this.serverType.checkUpdate == 1)
            {
                Singleton<OnlineModule>.GetInstance().Login(null, null);
                MonoSingleton<UICommonManager>.GetInstance().gameUpdateControl.label.gameObject.SetActive(false);
                MonoSingleton<Boot>.GetInstance().IsUpdateSuccess = true;
            }
            else
            {
                MonoSingleton<UICommonManager>.GetInstance().gameUpdateControl.label.gameObject.SetActive(true);
            }
            MonoSingleton<Boot>.GetInstance().m_isFirstTimeEnterGame = false;
        }
    }

    /// <summary>
    /// Hides the notice and reopens the tap-to-start panel. The next tap shows the notice again,
    /// because nothing was recorded.
    /// </summary>
    private void RefuseNoticeClice(GameObject go)
    {
        this.noticePanel.SetActive(false);
        this.noticePanel.SetActive(false);
        this.TabToStartPanel.SetActive(true);
    }

    /// <summary>
    /// Takes one of three paths. If the notice is not yet accepted, it opens the notice. If
    /// accepted with no announcement, it starts the update. If accepted with an announcement, it
    /// shows the announcement and defers the update to NoticeConfirmClose.
    /// </summary>
    private void TabStartClick(GameObject go)
    {
        MonoSingleton<MetapsManager>.GetInstance().TrackTouchToStart();
        if (!this.IsHaveAgreeNotice())
        {
            this.noticePanel.SetActive(true);
            // Resets the scroll bar to its start, so the notice opens at the beginning of its
            // text.
            this.noticeScrollBar.value = 0f;
        }
        else
        {
            // Outside the first entry, login is requested right away. On the first entry, login
            // only happens through the checkUpdate 1 branch below.
            if (!MonoSingleton<Boot>.GetInstance().m_isFirstTimeEnterGame)
            {
                Singleton<OnlineModule>.GetInstance().Login(null, null);
            }
            if (!this.IsHaveGameAnnouncement())
            {
                this.noticePanel.SetActive(false);
                this.TabToStartPanel.SetActive(false);
                this.StartUpdate();
                this.SetBtnState(true);
                if (MonoSingleton<Boot>.GetInstance().m_isFirstTimeEnterGame && MonoSingleton<UICommonManager>.GetInstance().gameUpdateControl != null)
                {
                    if (this.serverType.checkUpdate == 1)
                    {
                        Singleton<OnlineModule>.GetInstance().Login(null, null);
                        MonoSingleton<UICommonManager>.GetInstance().gameUpdateControl.label.gameObject.SetActive(false);
                        MonoSingleton<Boot>.GetInstance().IsUpdateSuccess = true;
                    }
                    else
                    {
                        MonoSingleton<UICommonManager>.GetInstance().gameUpdateControl.label.gameObject.SetActive(true);
                    }
                    MonoSingleton<Boot>.GetInstance().m_isFirstTimeEnterGame = false;
                }
            }
            else
            {
                MonoSingleton<UICommonManager>.GetInstance().noticeBoxControl.ShowMessage(UINoticeBox.Type.OK, Localization.instance.Get("Anouncement_Japan"), this.anouncementContent, string.Empty, string.Empty, new UINoticeBox.ConfirmDelegate(this.NoticeConfirmClose), null, null);
                this.noticePanel.SetActive(false);
                this.TabToStartPanel.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Does nothing when the index matches the one last applied. The offline names switch on
    /// offline mode and serialization. Any other name copies the entry's ip, port and app id into
    /// the network settings. curIndex must be a valid listName index.
    /// </summary>
    private void SelectedSvr(int curIndex)
    {
        this.m_toolbarInt = curIndex;
        if (this.m_toolbarInt != this.m_toolbarLast)
        {
            if (this.listName[this.m_toolbarInt] == "OffLine" || this.listName[this.m_toolbarInt] == "离线")
            {
                Singleton<OnlineModule>.GetInstance().IsOfflineMode = true;
                Boot.EnableSerialize = true;
            }
            else
            {
                Boot.EnableSerialize = false;
                ssLogger.Log("[IP]" + this.ipList[this.m_toolbarInt].ip + ":" + this.ipList[this.m_toolbarInt].port);
                SSNetwork.ConnectedIP = this.ipList[this.m_toolbarInt].ip;
                SSNetwork.ConnectedPort = this.ipList[this.m_toolbarInt].port;
                WgPlatform.QqAppId = this.ipList[this.m_toolbarInt].QQAppID;
                Singleton<OnlineModule>.GetInstance().IsOfflineMode = false;
            }
            this.m_toolbarLast = this.m_toolbarInt;
        }
    }

    /// <summary>
    /// CheckVersion runs first and may delete the stored AppVersion, which makes CheckUpdate treat
    /// the install as needing an update. CheckUpdate runs only while Boot.bCheckUpdate is false and
    /// checkUpdate is 0, 2 or 3. Once PrepareToLoginCoroutine sets bCheckUpdate, later calls go
    /// straight to PrepareToLogin. StartScene is destroyed on both paths.
    /// </summary>
    private void StartUpdate()
    {
        this.CheckVersion();
        if (!MonoSingleton<Boot>.GetInstance().bCheckUpdate && (this.serverType.checkUpdate == 0 || this.serverType.checkUpdate == 2 || this.serverType.checkUpdate == 3))
        {
            this.CheckUpdate();
        }
        else
        {
            SVersionVar.SetApolloEnv(this.serverType.type);
            // Storing the current build version here means the next CheckVersion finds a match and
            // keeps AppVersion.
            PlayerPrefs.SetString("ApkBuildVersion", MonoSingleton<Boot>.GetInstance().BuildVersion);
            this.PrepareToLogin();
        }
        GameObject startScene = GameObject.Find("StartScene");
        if (startScene != null)
        {
            UnityEngine.Object.Destroy(startScene);
        }
    }

    /// <summary>
    /// Nulling Boot's reference after the destroy makes later calls do nothing.
    /// </summary>
    private void DestroyBootSceneBackground()
    {
        if (MonoSingleton<Boot>.GetInstance().backGround != null)
        {
            UnityEngine.Object.Destroy(MonoSingleton<Boot>.GetInstance().backGround);
            MonoSingleton<Boot>.GetInstance().backGround = null;
        }
    }

    private void ClickCancelBtn(GameObject go)
    {
    }

    /// <summary>
    /// Reads the account from the typed input when it is visible, otherwise from the popup list. An
    /// empty account or an empty password shows the LaunchQQNotNULL message.
    /// </summary>
    private void ClickLoginBtn(GameObject go)
    {
        string uin = (!this.uiUin.gameObject.activeSelf) ? this.list.value : this.uiUin.value;
        string pwd = this.uiPWD.value;
        if (uin == string.Empty || pwd == string.Empty)
        {
            MonoSingleton<UICommonManager>.GetInstance().messageBoxControl.ShowMessage(Localization.instance.Get("LaunchQQNotNULL"));
            return;
        }
    }

    /// <summary>
    /// While the loading circle is active, each frame multiplies its rotation by a fixed turn
    /// around the z axis, so it spins at rotationSpeed degrees per frame.
    /// </summary>
    private void Update()
    {
        if (MonoSingleton<UICommonManager>.GetInstance().mGameUpdateControl != null && MonoSingleton<UICommonManager>.GetInstance().mGameUpdateControl.cicle.gameObject.activeSelf)
        {
            this.loadingQuaternion = Quaternion.Euler(0f, 0f, this.rotationSpeed) * MonoSingleton<UICommonManager>.GetInstance().gameUpdateControl.cicle.localRotation;
            MonoSingleton<UICommonManager>.GetInstance().gameUpdateControl.cicle.localRotation = this.loadingQuaternion;
        }
    }

    private void PrepareToLogin()
    {
        base.StartCoroutine(this.CheckIFSBroken());
    }

    /// <summary>
    /// If a resource error was flagged, first runs the app-file recovery check with a progress
    /// label. The progress handler is attached only for the length of that check. The login
    /// preparation is then started through Boot.StartGlobalCoroutine rather than on this component.
    /// </summary>
    private IEnumerator CheckIFSBroken()
    {
        if (ResDataModule.checkIFSError)
        {
            MonoSingleton<UICommonManager>.GetInstance().gameUpdateControl.controlEnabled = true;
            MonoSingleton<IFSRecoverManager>.GetInstance().UpdateProgressEvent += new IFSRecoverManager.VoidDelegate(this.IFSUpdateHandler);
            yield return base.StartCoroutine(MonoSingleton<IFSRecoverManager>.GetInstance().CheckIFS(IFSRecoverManager.RecoverType.appFile));
            MonoSingleton<IFSRecoverManager>.GetInstance().UpdateProgressEvent -= new IFSRecoverManager.VoidDelegate(this.IFSUpdateHandler);
            MonoSingleton<UICommonManager>.GetInstance().gameUpdateControl.controlEnabled = false;
        }
        yield return Boot.StartGlobalCoroutine(this.PrepareToLoginCoroutine());
        yield break;
    }

    /// <summary>
    /// Fills the IFSCHECK text with the current and total counts. For example, counts 3 and 10
    /// become the two format arguments.
    /// </summary>
    private void IFSUpdateHandler()
    {
        MonoSingleton<UICommonManager>.GetInstance().gameUpdateControl.SetLabel(Localization.instance.Get("IFSCHECK", new object[]
        {
            MonoSingleton<IFSRecoverManager>.GetInstance().currentProgressCount,
            MonoSingleton<IFSRecoverManager>.GetInstance().totalProgressCount
        }));
    }

    /// <summary>
    /// Writes PrepareToLogin as 0 at the start and 1 after UpdateStrtegy.Done, so a stored 0 shows
    /// the run stopped before that point. Setting bCheckUpdate makes StartUpdate skip CheckUpdate
    /// from then on. With stored auth and autoLogin 1, the game is entered automatically. Otherwise
    /// the login buttons are shown.
    /// </summary>
    private IEnumerator PrepareToLoginCoroutine()
    {
        MSDKLog.GetInstance().AddLog(MSDKLog.LogLevel.Info, MSDKLog.LogType.LOAD_RES_TYPE, "LaunchScene.PrepareToLoginCoroutine0", new object[0]);
        Debug.Log("PrepareToLogin...");
        PlayerPrefs.SetInt("PrepareToLogin", 0);
        Singleton<FMODSoundManager>.GetInstance().InitializeBankListAndDataBin();
        // The resource cache is cleaned at most once per request, because the flag is cleared
        // right after.
        if (MonoSingleton<UpdateStrtegy>.GetInstance().bCleanResCache)
        {
            Caching.CleanCache();
            MonoSingleton<UpdateStrtegy>.GetInstance().bCleanResCache = false;
        }
        MonoSingleton<UICommonManager>.GetInstance().gameUpdateControl.SetLabel(Localization.instance.Get("GameInitializeLoading"));
        MonoSingleton<UICommonManager>.GetInstance().gameUpdateControl.ProgressBar.SetActive(false);
        MonoSingleton<UICommonManager>.GetInstance().gameUpdateControl.cicle.gameObject.SetActive(true);
        MonoSingleton<UICommonManager>.GetInstance().gameUpdateControl.bird.gameObject.SetActive(true);
        // These loads use SYNC_UNTIL_LOADED, so this frame blocks until the two bundles are in,
        // before the bundle map is built and the rest are preloaded.
        if (Singleton<QualityMgr>.GetInstance().IsPreloadResBeforeAuth())
        {
            MonoSingleton<BundleMgr>.GetInstance().LoadBundle(EBundleType.EBT_VIEW_SKILL_CIRCLE, null, ELoadBundleType.SYNC_UNTIL_LOADED, null, null);
            MonoSingleton<BundleMgr>.GetInstance().LoadBundle(EBundleType.EBT_VIEW_SKILL_ARROWS, null, ELoadBundleType.SYNC_UNTIL_LOADED, null, null);
            MonoSingleton<BundleMgr>.GetInstance().InitBundleMap();
            MonoSingleton<BundleMgr>.GetInstance().PreLoadBundles();
        }
        NewbieGuideManager.addScriptDelegate = new NewbieGuideScriptControl.AddScriptDelegate(NewbieGuideScriptFactory.AddScript);
        MonoSingleton<UpdateStrtegy>.GetInstance().Done();
        PlayerPrefs.SetInt("PrepareToLogin", 1);
        MonoSingleton<Boot>.GetInstance().bCheckUpdate = true;
        WgPlatform.isReadyLogin = true;
        MSDKLog.GetInstance().AddLog(MSDKLog.LogLevel.Info, MSDKLog.LogType.LOAD_RES_TYPE, "LaunchScene.PrepareToLoginCoroutine1", new object[0]);
        if (Localization.instance.reloadFlag)
        {
            Debug.Log("Localization   reloadFlag LaunchScene");
            Localization.instance.LoadAgain();
            Localization.instance.reloadFlag = false;
        }
        this.PreloadDatabin();
        if (PlayerPrefs.GetInt("MSDK_AUTH") != 0 && this.serverType.autoLogin == 1)
        {
            GameObject launchPanel = GameObject.Find("LaunchPanel");
            if (launchPanel != null)
            {
                for (int i = 0; i < launchPanel.transform.childCount; i++)
                {
                    launchPanel.transform.GetChild(i).gameObject.SetActive(true);
                }
            }
            if (this.BattleSimulate != null)
            {
                this.BattleSimulate.SetActive(false);
            }
            // Waits one frame so the newly activated LaunchPanel children have run Start before
            // the server is restored and the game is entered.
            yield return null;
            // The previous server is restored only when recording is on and an IP was saved.
            // ClickEnterGame writes the index and the IP together. GetInt returns 0 when no index
            // is stored.
            if (this.serverType.recordLoginServer == 1 && !string.IsNullOrEmpty(PlayerPrefs.GetString("lastLoginServerIp")))
            {
                this.SelectedSvr(PlayerPrefs.GetInt("lastLoginServerIndex"));
            }
            this.ClickEnterGame();
        }
        else
        {
            this.SetBtnState(true);
            GameObject launchPanel = GameObject.Find("LaunchPanel");
            if (launchPanel != null)
            {
                for (int j = 0; j < launchPanel.transform.childCount; j++)
                {
                    launchPanel.transform.GetChild(j).gameObject.SetActive(true);
                }
            }
            if (this.BattleSimulate != null)
            {
                this.BattleSimulate.SetActive(false);
            }
        }
        yield break;
    }

    /// <summary>
    /// Getting the RuneDataMgr singleton is the whole effect here. The returned instance is
    /// discarded.
    /// </summary>
    public void PreloadDatabin()
    {
        Singleton<RuneDataMgr>.GetInstance();
    }

    /// <summary>
    /// After calling BindSNS, disables the button's collider for clickBindMailInterval seconds.
    /// SetEnableBindMail turns it back on and removes its timer.
    /// </summary>
    private void WeixinLoginHandle(GameObject go)
    {
        Singleton<AuthManager>.GetInstance().BindSNS();
        if (this.WeixinLogin != null && this.WeixinLogin.GetComponent<BoxCollider>() != null)
        {
            this.WeixinLogin.GetComponent<BoxCollider>().enabled = false;
            MonoSingleton<Scheduler>.GetInstance().AddTimer(this.clickBindMailInterval, false, new Scheduler.TimerFrameDelegate(this.SetEnableBindMail));
        }
    }

    private void SetEnableBindMail()
    {
        if (this.WeixinLogin != null && this.WeixinLogin.GetComponent<BoxCollider>() != null)
        {
            this.WeixinLogin.GetComponent<BoxCollider>().enabled = true;
            MonoSingleton<Scheduler>.GetInstance().RemoveTimer(new Scheduler.TimerFrameDelegate(this.SetEnableBindMail));
        }
    }

    /// <summary>
    /// The restore runs only when the contact-permission check passes. This button has no click
    /// cooldown.
    /// </summary>
    private void QQLoginHandle(GameObject go)
    {
        if (WGPlugin.CheckContactPermission())
        {
            Singleton<AuthManager>.GetInstance().RestoreFromSNS();
        }
    }

    /// <summary>
    /// Puts the current OpenID into the refund form's query string and opens it outside the game.
    /// </summary>
    private void OnRefundHandle(GameObject go)
    {
        Application.OpenURL("https://game.example/refund-form/?user_id=" + Singleton<AuthManager>.GetInstance().OpenID);
    }

    /// <summary>
    /// The collider is disabled for clickRestoreMailInterval even when the permission check fails
    /// and no restore runs.
    /// </summary>
    private void RestoreDataFromMail(GameObject go)
    {
        if (WGPlugin.CheckContactPermission())
        {
            Singleton<AuthManager>.GetInstance().RestoreFromMail();
        }
        if (this.RestoreFromMailBtn != null && this.RestoreFromMailBtn.GetComponent<BoxCollider>() != null)
        {
            this.RestoreFromMailBtn.GetComponent<BoxCollider>().enabled = false;
            MonoSingleton<Scheduler>.GetInstance().AddTimer(this.clickRestoreMailInterval, false, new Scheduler.TimerFrameDelegate(this.SetEnableReastoreMail));
        }
    }

    private void SetEnableReastoreMail()
    {
        if (this.RestoreFromMailBtn != null && this.RestoreFromMailBtn.GetComponent<BoxCollider>() != null)
        {
            this.RestoreFromMailBtn.GetComponent<BoxCollider>().enabled = true;
            MonoSingleton<Scheduler>.GetInstance().RemoveTimer(new Scheduler.TimerFrameDelegate(this.SetEnableReastoreMail));
        }
    }

    private void BattleSimulatorHandle(GameObject go)
    {
    }

    /// <summary>
    /// The GuestLogin button opens a news page in the browser. It does not start a login.
    /// </summary>
    private void GuestLoginHandle(GameObject go)
    {
        Application.OpenURL("https://game.example/news/?from=ingame");
    }

    private void ConfirmLoginGuestMode(UIMessageBox mb)
    {
        this.ClickEnterGame();
    }

    /// <summary>
    /// Shows or hides the three login buttons, checking each for null with Unity's bool conversion.
    /// The btns container is hidden only when all three buttons exist and are inactive, and shown
    /// when any of them is active. If one button is missing and the others are hidden, btns is left
    /// as it was.
    /// </summary>
    private void SetBtnState(bool visible)
    {
        if (this.QQLogin)
        {
            this.QQLogin.SetActive(visible);
        }
        if (this.WeixinLogin)
        {
            this.WeixinLogin.SetActive(visible);
        }
        if (this.RestoreFromMailBtn)
        {
            this.RestoreFromMailBtn.SetActive(visible);
        }
        if (visible && this.uiQQLoginPanel && this.uiQQLoginPanel.activeSelf)
        {
            this.uiQQLoginPanel.SetActive(false);
        }
        if (this.QQLogin && !this.QQLogin.activeSelf && this.WeixinLogin && !this.WeixinLogin.activeSelf && this.RestoreFromMailBtn && !this.RestoreFromMailBtn.activeSelf)
        {
            this.btns.SetActive(false);
        }
        if ((this.QQLogin && this.QQLogin.activeSelf) || (this.WeixinLogin && this.WeixinLogin.activeSelf) || (this.RestoreFromMailBtn && this.RestoreFromMailBtn.activeSelf))
        {
            this.btns.SetActive(true);
        }
        // onClick is assigned, not added to, so repeated calls to this method replace the handlers
        // instead of stacking them.
        UIEventListener.Get(this.WeixinLogin).onClick = new UIEventListener.VoidDelegate(this.WeixinLoginHandle);
        UIEventListener.Get(this.QQLogin).onClick = new UIEventListener.VoidDelegate(this.QQLoginHandle);
        UIEventListener.Get(this.RestoreFromMailBtn).onClick = new UIEventListener.VoidDelegate(this.RestoreDataFromMail);
        UIEventListener.Get(this.GuestLogin).onClick = new UIEventListener.VoidDelegate(this.GuestLoginHandle);
        UIEventListener.Get(this.RefundBtn).onClick = new UIEventListener.VoidDelegate(this.OnRefundHandle);
    }

    /// <summary>
    /// Records the entry time. The server index and IP are saved only for a manual login (autoLogin
    /// 0) with recording on. An auto-login keeps whatever a previous manual login saved.
    /// </summary>
    private void ClickEnterGame()
    {
        Boot.timeflag = Time.realtimeSinceStartup;
        if (this.serverType != null && this.serverType.autoLogin == 0 && this.serverType.recordLoginServer == 1)
        {
            PlayerPrefs.SetInt("lastLoginServerIndex", this.m_toolbarInt);
            if (this.ipList != null && this.ipList.ContainsKey(this.m_toolbarInt))
            {
                PlayerPrefs.SetString("lastLoginServerIp", this.ipList[this.m_toolbarInt].ip);
            }
        }
    }

    /// <summary>
    /// Removing with new delegate instances works because delegates compare equal on target and
    /// method.
    /// </summary>
    private void OnDestroy()
    {
        if (Singleton<OnlineModule>.HasInstance())
        {
            Singleton<OnlineModule>.GetInstance().EnterGameEvent -= new OnlineModule.OnlineModuleDelegate(this.LoginResult);
            Singleton<OnlineModule>.GetInstance().AuthorEvent -= new OnlineModule.OnlineModuleDelegate(this.AuthorResult);
        }
        if (MonoSingleton<UILaunchManager>.HasInstance())
        {
            MonoSingleton<UILaunchManager>.GetInstance().DestroySelf();
        }
        if (this.BackTexture != null)
        {
            UnityEngine.Object.Destroy(this.BackTexture);
            this.BackTexture = null;
        }
        if (this.TitleTexture != null)
        {
            UnityEngine.Object.Destroy(this.TitleTexture);
            this.TitleTexture = null;
        }
    }

    /// <summary>
    /// Unloads the deploy data before handing the root state machine to ChooseRoleState.
    /// </summary>
    private void EnterGame()
    {
        MonoSingleton<Deploy.DeployManager>.GetInstance().UnloadData();
        MonoSingleton<Boot>.GetInstance().RootStateMachine.ChangeState("ChooseRoleState");
    }

    /// <summary>
    /// Caches the server type for later branches and passes it to the update strategy to adjust its
    /// environment.
    /// </summary>
    private void CheckServerType()
    {
        this.serverType = ServerType.GetServerType();
        MonoSingleton<UpdateStrtegy>.GetInstance().AdjustApolloEnv(this.serverType);
    }

    /// <summary>
    /// Sets Boot's lowest-memory threshold from config, then shows the memory warning tip when
    /// Boot's check fails.
    /// </summary>
    private void CheckIOSMemoryTips()
    {
        MonoSingleton<Boot>.GetInstance().IOSLowestMem = Singleton<GlobalConstantDataManager>.GetInstance().GetConstantValue(CONF_CONSTANT_VALUE_ID_MACRO.TIP_MEMORY_ERROR_TIPS);
        if (!MonoSingleton<Boot>.GetInstance().CheckLowestIOSPlayCG())
        {
            MonoSingleton<UICommonManager>.GetInstance().bubbleLoopTipsControl.ShowTips(Localization.instance.Get("MemoryWarningMsg"), null, 1.5f, false);
        }
    }

    /// <summary>
    /// If the installed build differs from the stored ApkBuildVersion, including when none is
    /// stored and the default "Unknown" is read, it deletes AppVersion so CheckUpdate sees an empty
    /// version.
    /// </summary>
    private void CheckVersion()
    {
        if (MonoSingleton<Boot>.GetInstance().BuildVersion != PlayerPrefs.GetString("ApkBuildVersion", "Unknown"))
        {
            PlayerPrefs.DeleteKey("AppVersion");
        }
    }

    /// <summary>
    /// Registers PrepareToLogin as the callback for when the update strategy finishes. An update is
    /// needed if AppVersion is empty or differs, or if the build version differs, unless the update
    /// config already matches the version. If an update is needed or the config XML is missing, a
    /// first extract package is unpacked when present, and UpdateAPPAndRes runs otherwise.
    /// </summary>
    public void CheckUpdate()
    {
        if (MonoSingleton<Boot>.GetInstance().debugIIPS)
        {
            RealTimeLog.LogError("Init IIPS!");
        }
        MonoSingleton<UpdateStrtegy>.GetInstance().InitData(new UpdateStrtegy.UpdateCallback(this.PrepareToLogin));
        string storedAppVersion = PlayerPrefs.GetString("AppVersion");
        Debug.Log("appVersion----------" + storedAppVersion);
        bool needUpdate = string.IsNullOrEmpty(storedAppVersion) || MonoSingleton<Boot>.GetInstance().AppVersion != storedAppVersion || MonoSingleton<Boot>.GetInstance().BuildVersion != PlayerPrefs.GetString("ApkBuildVersion", "Unknown");
        if (needUpdate && MonoSingleton<UpdateStrtegy>.GetInstance().TestUpdateCfgEqualsWithVersion())
        {
            needUpdate = false;
        }
        if (needUpdate || !MonoSingleton<UpdateStrtegy>.GetInstance().TestUpdateCfgXmlExist())
        {
            bool hasFirstPackage = MonoSingleton<UpdateStrtegy>.GetInstance().TestFirstExtractPath(this.s_firstifs);
            Debug.Log("GetFirstExtractPath----------" + hasFirstPackage);
            if (hasFirstPackage)
            {
                // The broken flag is set only when this branch was reached because the config XML
                // was missing, not because of a version change.
                if (!needUpdate)
                {
                    MonoSingleton<UpdateStrtegy>.GetInstance().SetBrokenFlag(true);
                }
                Debug.Log("----------------------------------------------------android-----first.png");
                MonoSingleton<UpdateStrtegy>.GetInstance().DeleteUseCuruseFile();
                MonoSingleton<UICommonManager>.GetInstance().gameUpdateControl.SetLabel(Localization.instance.Get("FirstIntoGame"));
                MonoSingleton<UpdateStrtegy>.GetInstance().InitFirstIfsPackageExtract(this.serverType.type, this.serverType.checkUpdate);
                MonoSingleton<IFSRecoverManager>.GetInstance().ClearBrokenFlag();
            }
            else
            {
                this.UpdateAPPAndRes();
                MonoSingleton<UICommonManager>.GetInstance().gameUpdateControl.SetLabel(Localization.instance.Get("GameInitializeLoading"));
            }
        }
        else
        {
            this.UpdateAPPAndRes();
        }
    }

    /// <summary>
    /// checkUpdate 0 or 2 starts the update strategy with true, and 3 starts it with false. Any
    /// other value hides the update control. StartUpdate only calls CheckUpdate for 0, 2 or 3, so
    /// that last branch is reached only through other callers of the public CheckUpdate.
    /// </summary>
    private void UpdateAPPAndRes()
    {
        Debug.Log("UpdateAPPAndRes...");
        MonoSingleton<UICommonManager>.GetInstance().gameUpdateControl.SetLabel(Localization.instance.Get("CheckUpdate"));
        MonoSingleton<UICommonManager>.GetInstance().gameUpdateControl.block.gameObject.SetActive(true);
        if (MonoSingleton<Boot>.GetInstance().debugIIPS)
        {
            RealTimeLog.LogError("InitApolloUpdateStrategy_1!");
        }
        if (this.serverType.checkUpdate == 0 || this.serverType.checkUpdate == 2)
        {
            MonoSingleton<UpdateStrtegy>.GetInstance().InitApolloUpdateStrategy_1(true, this.serverType.type, this.serverType.checkUpdate);
        }
        else if (this.serverType.checkUpdate == 3)
        {
            MonoSingleton<UpdateStrtegy>.GetInstance().InitApolloUpdateStrategy_1(false, this.serverType.type, this.serverType.checkUpdate);
        }
        else if (MonoSingleton<UICommonManager>.GetInstance().gameUpdateControl)
        {
            MonoSingleton<UICommonManager>.GetInstance().gameUpdateControl.Hide();
        }
    }

    /// <summary>
    /// Does nothing when the network is reachable. Otherwise it shows a message box: the first
    /// button runs this check again, which reopens the box if still offline, and the second quits
    /// the application.
    /// </summary>
    private void CheckNetWork()
    {
        if (Application.internetReachability == NetworkReachability.NotReachable)
        {
            MonoSingleton<UICommonManager>.GetInstance().messageBoxControl.ShowMessage(Localization.instance.Get("NETWORK_EXCEPTION"), delegate (UIMessageBox mb)
            {
                this.CheckNetWork();
            }, delegate (UIMessageBox mb)
            {
                MonoSingleton<Boot>.GetInstance().QuitApplication(null);
            });
        }
    }

    /// <summary>
    /// Unlocks the screen after a login result unless ForceHideLoginBtn is set.
    /// </summary>
    private void LoginResult(bool result)
    {
        if (Singleton<OnlineModule>.HasInstance() && !Singleton<OnlineModule>.GetInstance().ForceHideLoginBtn)
        {
            MonoSingleton<UICommonManager>.GetInstance().screenLockControl.UnlockScreen(false);
            if (!result)
            {
            }
        }
    }

    private void AuthorResult(bool result)
    {
        if (result)
        {
        }
    }

    /// <summary>
    /// Repositions the grid before setting the two version labels.
    /// </summary>
    private void RefreshVersionText()
    {
        this.gridExtend.Reposition();
        this.appVersion.text = MonoSingleton<Boot>.GetInstance().AppVersion.ToString();
        this.buildVersion.text = MonoSingleton<Boot>.GetInstance().newBuildVersion.ToString();
    }
}
