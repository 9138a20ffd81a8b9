/// <summary>
/// Voice lines not tied to a character, played through FMODSoundManager.PlayVoiceGlobalData.
/// </summary>
public enum GlobalVoiceEnum
{
    GVE_Familytask_NaughtyChild_1,
    GVE_Familytask_Seller_1,
    GVE_Familytask_Receptionist_1,
    GVE_Familytask_Referee_1,
    GVE_Familytask_MailBoy_1,
    GVE_Familytask_BuildingManager_1
}
