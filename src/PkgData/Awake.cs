namespace PkgData
{
    /// <summary>One equipment slot of an advance (awake) stage: the equipment that fits it.</summary>
    public class AwakeSlotData
    {
        public uint[] ID = new uint[0];
    }

    /// <summary>
    /// One row of the advance equipment table (Resources/Config/AwakeEquipmentConfig.txt): the
    /// slots a hero fills at one advance stage (CharacterData.AwakeID names the row of each stage).
    /// </summary>
    public class AwakeEquipmentConfigData
    {
        public uint dwID;
        public AwakeSlotData[] astSlotData = new AwakeSlotData[0];
    }
}
