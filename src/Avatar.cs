using PkgCS;
using UnityEngine;

/// <summary>
/// The look of a hero model: which part, in which colour, fills each avatar slot.
/// </summary>
public class Avatar : MonoBehaviour
{
    /// <summary>The part and colour in one slot; partID 0 is an empty slot.</summary>
    public class AvatarPartInfo
    {
        public int partID;
        public byte colorIdx;
    }

    private AvatarPartInfo[] mConfig = GenerateInitConfig();

    /// <summary>The Resources path of the model this look is on (AvatarMgr keeps its assets by it).</summary>
    /// <summary>The model's weapons, hidden while it dances.</summary>
    public GameObject leftWeapon;
    public GameObject rightWeapon;

    public string assetPath;

    /// <summary>The profession phase and the awakened state the model is shown in (see UpdateAvt).</summary>
    public uint phase;
    public bool juexing;

    /// <summary>Whether the eyes blink now and then; crowded maps turn it off to save cost.</summary>
    public bool BlinkEyes = true;

    /// <summary>The state (passiveState) a map shows the model in; 0 until a map sets one.</summary>
    public int passive;

    /// <summary>A config with every slot empty and in its first colour.</summary>
    public static AvatarPartInfo[] GenerateInitConfig()
    {
        AvatarPartInfo[] config = new AvatarPartInfo[(int)CharAvatarPos.ECOUNT];
        for (int i = 0; i < config.Length; i++)
        {
            config[i] = new AvatarPartInfo();
        }
        return config;
    }

    /// <summary>The slots as shown now (the same array, not a copy).</summary>
    public AvatarPartInfo[] GetConfig()
    {
        return mConfig;
    }

    /// <summary>Shows config; missing slots are filled empty.</summary>
    public void SetConfig(AvatarPartInfo[] config)
    {
        mConfig = GenerateInitConfig();
        for (int i = 0; config != null && i < config.Length && i < mConfig.Length; i++)
        {
            if (config[i] != null)
            {
                mConfig[i].partID = config[i].partID;
                mConfig[i].colorIdx = config[i].colorIdx;
            }
        }
    }

    /// <summary>
    /// Shows the look config (as SetConfig) in the profession phase, awakened or not; loadAsync
    /// asks for the part assets over several frames (the shipped assets load at once either way).
    /// </summary>
    public void UpdateAvt(AvatarPartInfo[] config, uint phase, bool loadAsync, bool juexing)
    {
        SetConfig(config);
        this.phase = phase;
        this.juexing = juexing;
    }

    /// <summary>Puts part partID into the slot, keeping its colour.</summary>
    public void ChangePart(AvatarPartType partType, int partID)
    {
        mConfig[(int)partType].partID = partID;
    }

    public void ChangePartColor(AvatarPartType partType, byte colorIdx)
    {
        mConfig[(int)partType].colorIdx = colorIdx;
    }

    /// <summary>Puts on suit index (the equipment slot's part).</summary>
    public void ChnageSuit(ushort index)
    {
        ChangePart(AvatarPartType.AVATAR_PART_EQUIPMENT, index);
    }
}
