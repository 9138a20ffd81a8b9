using System.Collections.Generic;
using Assets.Scripts.Common;

/// <summary>
/// Keeps a record of the moments the game wants to know about (analytics): each special moment
/// with its two values, in order.
/// </summary>
public class GameRecord : Singleton<GameRecord>
{
    public enum SpecialInfo
    {
        /// <summary>The choose-role screen showed the account's roles.</summary>
        IN_CREATE_ROLE_UI,
        /// <summary>The create-role screen (pick a class) opened.</summary>
        PlayWithCreateRole,
        /// <summary>The look editor of a new role opened.</summary>
        OpenCreateUI,
    }

    public class Record
    {
        public SpecialInfo info;
        public int value1;
        public int value2;
    }

    public List<Record> records = new List<Record>();

    public void RecordSpecialInfo(SpecialInfo info, int value1 = 0, int value2 = 0)
    {
        Record record = new Record();
        record.info = info;
        record.value1 = value1;
        record.value2 = value2;
        records.Add(record);
        ssLogger.Log("GameRecord " + info + " " + value1 + " " + value2);
    }
}
