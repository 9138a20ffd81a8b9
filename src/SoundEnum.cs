/// <summary>
/// One-shot sound effects played through FMODSoundManager.PlayOneShotSound.
/// </summary>
public enum SoundEnum
{
    GENERAL_GAMESTART,
    UI_VICTORY
}
