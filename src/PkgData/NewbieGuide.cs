namespace PkgData
{
    /// <summary>
    /// A guide of the tutorial table: the steps (NewbieGuideScriptConf ids, in order) that run when
    /// its trigger time comes with matching parameters (an empty TriggerParam matches any).
    /// </summary>
    public class NewbieGuideConf
    {
        public uint dwID;
        public ushort wTriggerTime;
        public uint[] TriggerParam;
        public uint[] ScriptIds;
    }

    /// <summary>
    /// A step of a guide: which NewbieGuideScriptType carries it out, its parameters, whether it
    /// shows the arrow, stops the game and shows a special tip (wSpecialTip, a tip id; 0 none), the
    /// skip condition that completes it (0 none), and the steps that must be done before it shows.
    /// </summary>
    public class NewbieGuideScriptConf
    {
        public uint dwID;
        public ushort wType;
        public ushort[] Param;
        public byte bShowArrow;
        public byte bStopGame;
        public ushort wSpecialTip;
        public ushort wSkipCondition;
        public uint[] DependScriptIds;
    }

    /// <summary>What a new role starts with: the dungeon of its first, scripted fight (0 none).</summary>
    public class RoleInitDataConf
    {
        public uint dwDungeonID;
    }

    /// <summary>The text the guide shows for a task (szDesc, UTF-8).</summary>
    public class NewbieGuideTaskDesc
    {
        public uint dwTaskID;
        public byte[] szDesc;
    }
}
