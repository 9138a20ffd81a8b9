namespace PkgCS
{
    /// <summary>An item in the guild store: its GoodsType, id and count.</summary>
    public class StoreItem
    {
        public sbyte chItemType;
        public int iItemID;
        public int iItemNum;
    }

    /// <summary>An item given out from the guild store: to whom (role id, open id) and when (seconds since 1970).</summary>
    public class DistributeStoreItemRecord
    {
        public StoreItem stStoreItem = new StoreItem();
        public ulong ullRecvRoleID;
        public byte[] szRecvOpenID;
        public uint dwTimestamp;
    }

    /// <summary>STOREINFOREQ: the guild store's level and upgrade.</summary>
    public class CSFamilyStoreInfoReq
    {
        public ulong ullFamilyGUID;
    }

    /// <summary>STOREINFORES: 0 or an error code, the store level, the level being built, the upgrade's end (0: none).</summary>
    public class CSFamilyStoreInfoRes
    {
        public int iResult;
        public int iStoreLvl;
        public int iStoreTempLvl;
        public ulong dwUpgradeEndTimeStamp;
    }

    /// <summary>LISTSTOREITEMREQ: the items in the guild store.</summary>
    public class CSFamilyStoreListReq
    {
        public ulong ullFamilyGUID;
    }

    /// <summary>LISTSTOREITEMRES: 0 or an error code, and iNum items.</summary>
    public class CSFamilyStoreListRes
    {
        public int iResult;
        public int iNum;
        public StoreItem[] astStoreItem = new StoreItem[0];
    }

    /// <summary>DISTRIBUTESTORERECORDREQ: the records of items given out.</summary>
    public class CSDistributeStoreItemRecordReq
    {
        public ulong ullFamilyGUID;
    }

    /// <summary>DISTRIBUTESTORERECORDRES: 0 or an error code, and iNum records.</summary>
    public class CSDistributeStoreItemRecordRes
    {
        public int iResult;
        public int iNum;
        public DistributeStoreItemRecord[] astDistributeStoreItemRecord = new DistributeStoreItemRecord[0];
    }

    /// <summary>DISTRIBUTESTOREITEMREQ: give an item from the guild store to a member.</summary>
    public class CSDistributeStoreItemReq
    {
        public ulong ullFamilyGUID;
        public DistributeStoreItemRecord stDistributeStoreItemRecord;
    }

    /// <summary>DISTRIBUTESTORERES: 0 or an error code (with a detail in iExtraParam1), and the record as made.</summary>
    public class CSDistributeStoreItemRes
    {
        public int iResult;
        public int iExtraParam1;
        public DistributeStoreItemRecord stDistributeStoreItemRecord;
    }

    /// <summary>Why the guild store refused to give an item out (a DISTRIBUTESTORERES iResult).</summary>
    public enum emALLIANCE_CODE
    {
        /// <summary>The member joined the guild too recently.</summary>
        emALLIANCE_CODE_JOIN_TIME_SHORT = 1,
        /// <summary>The member's contribution is below what receiving needs.</summary>
        emALLIANCE_CODE_CONTRIBUTION_PERSON_NOT_ENOUGH = 2,
        /// <summary>Today's limit is reached (iExtraParam1: the limit).</summary>
        emALLIANCE_CODE_DAILY_LIMIT = 3,
        /// <summary>The store is under maintenance (being upgraded).</summary>
        emALLIANCE_CODE_MAINTAIN = 4,
    }
}
