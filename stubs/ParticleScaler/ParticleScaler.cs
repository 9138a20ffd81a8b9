// Stand-in for the ParticleScaler asset-store script: scales the particle systems on its object
// and below it by particleScale. The engine stand-in emits no particles, so there is nothing to
// resize: the script keeps the scale it applied (appliedScale), taking a new particleScale on the
// next frame as the original does.
using UnityEngine;

public class ParticleScaler : MonoBehaviour
{
    /// <summary>The scale the particle systems are to have (1: as made).</summary>
    public float particleScale = 1f;

    /// <summary>The script was added by code at run time rather than saved with a prefab.</summary>
    public bool scriptGenerated;

    private float mAppliedScale = 1f;

    /// <summary>The scale the particle systems have now.</summary>
    public float appliedScale
    {
        get { return mAppliedScale; }
    }

    private void Update()
    {
        if (particleScale != mAppliedScale)
        {
            mAppliedScale = particleScale;
        }
    }
}
