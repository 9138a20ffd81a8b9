/// <summary>Shows skill status values and what strengthening a skill changes.</summary>
public static class SkillUtil
{
    /// <summary>A status value before and after a change, as shown (null: not shown).</summary>
    public class SkillParamData
    {
        public string oldValue;
        public string newValue;
    }

    /// <summary>A status value as shown: a plain number, or a percent for wValueType other than 0 (1500 shows 15%).</summary>
    public static string FormatStatusValue(PkgData.SkillStatusItem status)
    {
        if (status == null)
        {
            return null;
        }
        if (status.wValueType == 0)
        {
            return status.iValue.ToString();
        }
        return (status.iValue / 100f) + "%";
    }

    /// <summary>
    /// The old and new value of a status of the same place in two levels of a skill (oldData and
    /// newData, the levels the statuses belong to); null when either is missing or the value is
    /// unchanged.
    /// </summary>
    public static SkillParamData SkillParamGroupDataCompare(PkgData.SkillStatusItem oldStatus, PkgData.SkillGroupConf oldData,
                                                           PkgData.SkillStatusItem newStatus, PkgData.SkillGroupConf newData)
    {
        if (oldStatus == null || newStatus == null || oldData == null || newData == null)
        {
            return null;
        }
        if (oldStatus.wStatuType == newStatus.wStatuType && oldStatus.wValueType == newStatus.wValueType && oldStatus.iValue == newStatus.iValue)
        {
            return null;
        }
        SkillParamData data = new SkillParamData();
        data.oldValue = FormatStatusValue(oldStatus);
        data.newValue = FormatStatusValue(newStatus);
        return data;
    }
}
