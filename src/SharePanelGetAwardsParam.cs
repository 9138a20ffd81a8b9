using PkgCS;

/// <summary>
/// What a got-awards share panel shows and sends: the awards, and what the shared image is about
/// (bigImgParam).
/// </summary>
public class SharePanelGetAwardsParam
{
    /// <summary>What the shared image says to the platform.</summary>
    public class BigImgParam
    {
        public ShareLogicType logicType;
        public ShareTag tag;
        public ShareAct act;
    }

    public ListView<CommAwardInfo> listAward = new ListView<CommAwardInfo>();
    public BigImgParam bigImgParam = new BigImgParam();
}
