// Stand-in for NGUI's RealTime: the frame time unaffected by Time.timeScale, read from the engine
// stand-in's clock.
using UnityEngine;

public static class RealTime
{
    public static float deltaTime
    {
        get { return Time.unscaledDeltaTime; }
    }
}
