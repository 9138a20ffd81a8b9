namespace PkgData
{
    /// <summary>What an avatar part's items are told apart by (AvatarPartDefData.bResClassify).</summary>
    public enum AvatarPartResClassify
    {
        AVATARPARTTYPE_RESCLASSIFY_NONE = 0,
        /// <summary>The item fits one body (AvatarItemData.classifyType is the body ID).</summary>
        AVATARPARTTYPE_RESCLASSIFY_BODY = 1,
        /// <summary>The item fits one profession.</summary>
        AVATARPARTTYPE_RESCLASSIFY_PROFESSION = 2,
        /// <summary>The item fits one sex.</summary>
        AVATARPARTTYPE_RESCLASSIFY_SEX = 3,
    }

    /// <summary>One row of the avatar part table (Resources/Config/AvatarPartDef.txt): one avatar slot.</summary>
    public class AvatarPartDefData
    {
        /// <summary>A PkgCS.AvatarPartType.</summary>
        public byte bPartType;
        /// <summary>UTF-8.</summary>
        public byte[] szName;
        /// <summary>How many colours the part offers; aszAvtColor holds that many RRGGBB texts.</summary>
        public byte bMaxColorCnt;
        public byte[][] aszAvtColor = new byte[0][];
        /// <summary>1: the slot may stay empty, so the part list starts with an empty entry.</summary>
        public byte bWaerableFlag;
        /// <summary>An AvatarPartResClassify.</summary>
        public byte bResClassify;
    }
}
