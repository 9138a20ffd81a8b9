using Assets.Scripts.Common;
using PkgData;

/// <summary>
/// The tutorial tables, read on first use: the guides (Resources/Config/NewbieGuideConf.txt), their
/// steps (Config/NewbieGuideScriptConf.txt), a new role's start (Config/RoleInitDataConf.txt, one
/// row) and the guide texts of tasks (Config/NewbieGuideTaskDesc.txt).
/// </summary>
public class NewbieGuideDataManager : Singleton<NewbieGuideDataManager>
{
    private const string GuidePath = "Config/NewbieGuideConf";
    private const string ScriptPath = "Config/NewbieGuideScriptConf";
    private const string RoleInitPath = "Config/RoleInitDataConf";
    private const string TaskDescPath = "Config/NewbieGuideTaskDesc";

    private ListView<NewbieGuideConf> mGuideList = new ListView<NewbieGuideConf>();
    private ListView<NewbieGuideScriptConf> mScriptList = new ListView<NewbieGuideScriptConf>();
    private ListView<NewbieGuideTaskDesc> mTaskDescList = new ListView<NewbieGuideTaskDesc>();
    private RoleInitDataConf mRoleInitDataConf;

    public override void Init()
    {
        mGuideList.AddRange(ConfTable.Load<NewbieGuideConf>(GuidePath));
        mScriptList.AddRange(ConfTable.Load<NewbieGuideScriptConf>(ScriptPath));
        mTaskDescList.AddRange(ConfTable.Load<NewbieGuideTaskDesc>(TaskDescPath));
        ListView<RoleInitDataConf> roleInit = new ListView<RoleInitDataConf>();
        roleInit.AddRange(ConfTable.Load<RoleInitDataConf>(RoleInitPath));
        mRoleInitDataConf = roleInit.Count > 0 ? roleInit[0] : new RoleInitDataConf();
    }

    /// <summary>The guides in table order.</summary>
    public ListView<NewbieGuideConf> GetGuideList()
    {
        return mGuideList;
    }

    /// <summary>The step of that id, or null.</summary>
    public NewbieGuideScriptConf GetScriptConf(uint id)
    {
        for (int i = 0; i < mScriptList.Count; i++)
        {
            if (mScriptList[i].dwID == id)
            {
                return mScriptList[i];
            }
        }
        return null;
    }

    /// <summary>What a new role starts with (a blank row when the table has none).</summary>
    public RoleInitDataConf GetRoleInitDataConf()
    {
        return mRoleInitDataConf;
    }

    /// <summary>The guide text of the task, or an empty string.</summary>
    public string GetTaskDesc(uint taskID)
    {
        for (int i = 0; i < mTaskDescList.Count; i++)
        {
            if (mTaskDescList[i].dwTaskID == taskID)
            {
                return StringHelper.BytesToString(mTaskDescList[i].szDesc);
            }
        }
        return string.Empty;
    }
}
