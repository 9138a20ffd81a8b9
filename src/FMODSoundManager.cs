using System.Collections.Generic;
using Assets.Scripts.Common;
using PkgCS;
using PkgData;

/// <summary>
/// The game's sound front: loads FMOD banks, plays background music, one-shot effects and voice
/// lines. One background track and one voice line play at a time; a new one replaces the old.
/// </summary>
public class FMODSoundManager : Singleton<FMODSoundManager>
{
    private const string EventPrefix = "event:/";
    private const string RoleVoicePath = "Config/RoleVoice";

    private bool mInitialized = false;
    private List<string> mBankList;
    private FMOD.EventInstance mBGM;
    private SOUND_TYPE_MACRO mBGMType;
    private int mBGMIndex;
    private FMOD.EventInstance mCurSound;
    private Dictionary<uint, RoleVoiceData> mRoleVoices;

    /// <summary>
    /// Starts the sound system, the list of loaded banks and the role voice table. Called again
    /// (LaunchScene does so), it keeps what is already loaded.
    /// </summary>
    public void InitializeBankListAndDataBin()
    {
        if (mInitialized)
        {
            return;
        }
        FMOD.SoundSystem.Initialize();
        mBankList = new List<string>();
        mRoleVoices = new Dictionary<uint, RoleVoiceData>();
        foreach (RoleVoiceData row in ConfTable.Load<RoleVoiceData>(RoleVoicePath))
        {
            mRoleVoices[row.dwID] = row;
        }
        mInitialized = true;
    }

    /// <summary>The voice row of a character (CharacterData.wID), or null when it has none.</summary>
    public RoleVoiceData GetRolemData(uint characterID)
    {
        InitializeBankListAndDataBin();
        RoleVoiceData row;
        return mRoleVoices.TryGetValue(characterID, out row) ? row : null;
    }

    /// <summary>Loads a bank once; a bank already in the list is not loaded again.</summary>
    public void LoadBank(string bankName)
    {
        InitializeBankListAndDataBin();
        if (mBankList.Contains(bankName))
        {
            return;
        }
        FMOD.SoundSystem.LoadBank(bankName);
        mBankList.Add(bankName);
    }

    /// <summary>
    /// Plays track index of a music set, replacing the music playing. The same set and track
    /// already playing goes on without a restart.
    /// </summary>
    public void PlayBGMSound(SOUND_TYPE_MACRO type, int index)
    {
        if (mBGM != null && mBGM.playing && mBGMType == type && mBGMIndex == index)
        {
            return;
        }
        FMOD.SoundSystem.Stop(mBGM);
        mBGMType = type;
        mBGMIndex = index;
        mBGM = FMOD.SoundSystem.Start(EventPrefix + "BGM/" + type, index);
    }

    public void PlayOneShotSound(SoundEnum sound)
    {
        FMOD.SoundSystem.PlayOneShot(EventPrefix + "SFX/" + sound);
    }

    /// <summary>Plays a voice line that belongs to no character, replacing the voice playing.</summary>
    public void PlayVoiceGlobalData(GlobalVoiceEnum voice)
    {
        PlayVoice(EventPrefix + "Voice/Global/" + voice);
    }

    /// <summary>Plays the talk of a character's detail view, replacing the voice playing.</summary>
    public void PlayCharacterDetailTalk(uint characterID)
    {
        PlayVoice(EventPrefix + "Voice/Character/" + characterID + "/DetailTalk");
    }

    /// <summary>The character's line when a new role is confirmed; nothing for a character without data.</summary>
    public void PlayConfirmEnterGameVoice(Character character)
    {
        PlayCharacterVoice(character, "ConfirmEnterGame");
    }

    /// <summary>The character's line when its wings (YuYi) go up a quality.</summary>
    public void PlayConfirmYuYiUp(Character character)
    {
        PlayCharacterVoice(character, "YuYiUp");
    }

    /// <summary>Stops the voice line playing, if any; music goes on.</summary>
    public void StopCurSound()
    {
        FMOD.SoundSystem.Stop(mCurSound);
        mCurSound = null;
    }

    private void PlayCharacterVoice(Character character, string line)
    {
        if (character == null || character.data == null)
        {
            return;
        }
        PlayVoice(EventPrefix + "Voice/Character/" + character.data.wID + "/" + line);
    }

    private void PlayVoice(string eventPath)
    {
        StopCurSound();
        mCurSound = FMOD.SoundSystem.Start(eventPath, 0);
    }
}
