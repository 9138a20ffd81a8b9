/*
 * Guide step whose parameter check accepts any input, even null.
 */
using UnityEngine;

public class NewbieGuideWaitToWorldBossHallScript : NewbieGuideBaseScript {
	protected override bool CheckPram(uint[] param)
    {
        return true;
    }
}
