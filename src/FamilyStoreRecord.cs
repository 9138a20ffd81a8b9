/*
 * Wraps one store-distribution entry for display. The constructor copies the item, its count and
 * its timestamp, and finds the receiving member by role id. Description formats these into a
 * localized line.
 */
using PkgCS;

public class FamilyStoreRecord
{
    private FamilyMemberInfo mTargetMemberInfo;
    private FamilyStoreItem mTargetItem;
    private uint mTargetNum;
    private ulong mDisTime;

    public FamilyStoreRecord(DistributeStoreItemRecord record)
    {
        mTargetItem = new FamilyStoreItem(record.stStoreItem);
        mTargetNum = mTargetItem.ItemNum;
        mDisTime = record.dwTimestamp;
        // The member lookup runs only once, here. If no member's roleId matches, mTargetMemberInfo
        // stays null and Description shows an empty name.
        ListView<FamilyMemberInfo> mList = FamilyManager.GetInstance().GetFamilyMemberList();
        for (int i = 0; i < mList.Count; i++)
        {
            FamilyMemberInfo member = mList[i];
            if (member.roleId == record.ullRecvRoleID)
            {
                mTargetMemberInfo = member;
                break;
            }
        }
    }

    public FamilyMemberInfo TargetMember { get { return mTargetMemberInfo; } }
    public uint TargetNum { get { return mTargetNum; } }
    public FamilyStoreItem TargetItem { get { return mTargetItem; } }
    public string Description 
    {
        get 
        {
            // mDisTime is read as seconds from 1970-01-01, so 86400 gives January 2 and the format
            // receives month 1 and day 2.
            System.DateTime dt = new System.DateTime(1970, 1, 1).AddSeconds(mDisTime);
            string roleName = mTargetMemberInfo != null ? mTargetMemberInfo.roleName : string.Empty;
            return string.Format(Localization.instance.Get("FAMILY_STORE_RECORD_DESC"), roleName, dt.Month, dt.Day, mTargetItem.BindGoods.name, mTargetNum);
        } 
    }
}
