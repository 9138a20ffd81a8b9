namespace PkgData
{
    /// <summary>
    /// A formation position row of the config table: the leader level at which a role may be
    /// placed there (0: from the start).
    /// </summary>
    public class MatrixPos
    {
        public byte bPos;
        public uint dwUnlockLevel;
    }

    /// <summary>
    /// What a position of a formation type gives at an upgrade level: a property bonus (bPropType a
    /// BattleEnum.FightProType; iPropVal in ten-thousandths for percentage properties), the threat
    /// of the role standing there (dwHatred in hundredths, 2500 the usual), and a money award bonus
    /// (bMoneyType a DungeonAwardType, iMoneyRate in hundredths of a percent).
    /// </summary>
    public class MatrixPosProp
    {
        public uint dwMatrixType;
        public byte bPos;
        public uint dwLevel;
        public byte bPropType;
        public int iPropVal;
        public uint dwHatred;
        public byte bMoneyType;
        public int iMoneyRate;
    }
}
