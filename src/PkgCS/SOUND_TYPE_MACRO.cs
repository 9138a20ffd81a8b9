namespace PkgCS
{
    /// <summary>Background-music sets; FMODSoundManager.PlayBGMSound takes one and a track number.</summary>
    public enum SOUND_TYPE_MACRO
    {
        SOUND_EXIBITION = 1,
        SOUND_TYPE_MACRO_FAMILY = 2
    }
}
