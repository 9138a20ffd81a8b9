// Stand-in for PostEffectsBase from Unity's standard image-effects assets: the base of a camera
// image effect. The stand-in platform supports image effects and depth textures; nothing is drawn.
using UnityEngine;

public class PostEffectsBase : MonoBehaviour
{
    /// <summary>What the stand-in platform offers: image effects and depth textures both work.</summary>
    private const bool kSupportsImageEffects = true;
    private const bool kSupportsDepthTextures = true;

    protected bool isSupported = true;

    /// <summary>
    /// Whether the platform can run this effect; needDepth asks for a depth texture too. The answer
    /// is kept in isSupported.
    /// </summary>
    protected bool CheckSupport(bool needDepth)
    {
        isSupported = kSupportsImageEffects && (!needDepth || kSupportsDepthTextures);
        return isSupported;
    }

    /// <summary>Tells the log that this effect switches itself off on this platform.</summary>
    protected void ReportAutoDisable()
    {
        Debug.LogWarning("The image effect " + ToString() + " has been disabled as it's not supported on the current platform.");
    }
}
