using Assets.Scripts.Common;
using PkgData;
using UnityEngine;

/// <summary>
/// The advance (awake) stages of heroes: the advance equipment table
/// (Resources/Config/AwakeEquipmentConfig.txt, read on first use) and how a stage is shown.
/// </summary>
public class AwakeDataManager : Singleton<AwakeDataManager>
{
    private const string ConfigPath = "Config/AwakeEquipmentConfig";

    private ListView<AwakeEquipmentConfigData> mConfigList = new ListView<AwakeEquipmentConfigData>();

    public override void Init()
    {
        mConfigList.AddRange(ConfTable.Load<AwakeEquipmentConfigData>(ConfigPath));
    }

    /// <summary>The slots of the advance stage awakeID (a CharacterData.AwakeID entry), or null.</summary>
    public AwakeEquipmentConfigData GetAwakeEquipmentConfig(uint awakeID)
    {
        for (int i = 0; i < mConfigList.Count; i++)
        {
            if (mConfigList[i].dwID == awakeID)
            {
                return mConfigList[i];
            }
        }
        return null;
    }

    /// <summary>The head border of a hero of that advance stage ("AwakeBorder_&lt;stage&gt;").</summary>
    public void FormatAwakeBorder(UISprite border, uint awakeLevel)
    {
        if (border != null)
        {
            border.spriteName = "AwakeBorder_" + awakeLevel;
        }
    }

    /// <summary>
    /// Puts the advance stage on label as it is shown ([AwakeLevel], e.g. "+2") and returns it;
    /// stage 0 shows nothing (empty string).
    /// </summary>
    public string TransAwakeLv(UILabel label, uint awakeLevel)
    {
        string shown = awakeLevel == 0 ? string.Empty : Localization.instance.Get("AwakeLevel", awakeLevel);
        if (label != null)
        {
            label.text = shown;
        }
        return shown;
    }
}
