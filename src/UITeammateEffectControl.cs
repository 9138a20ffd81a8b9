using UnityEngine;

/// <summary>
/// The hall's screen effects over the UI: the "upgrade burst" played where a cell was upgraded,
/// shown for effectDuration seconds.
/// </summary>
public class UITeammateEffectControl : UIBaseControl
{
    public GameObject upgradeBombEffect;
    public float effectDuration = 1f;

    private float mHideTime;

    /// <summary>Plays the upgrade burst at that world position.</summary>
    public void ShowUpgradeBomb(Vector3 position)
    {
        if (!controlEnabled)
        {
            controlEnabled = true;
        }
        if (upgradeBombEffect == null)
        {
            return;
        }
        upgradeBombEffect.transform.position = position;
        upgradeBombEffect.SetActive(true);
        ParticleSystem particle = upgradeBombEffect.GetComponentInChildren<ParticleSystem>();
        if (particle != null)
        {
            particle.Play();
        }
        mHideTime = Time.time + effectDuration;
    }

    protected override void Update()
    {
        if (upgradeBombEffect != null && upgradeBombEffect.activeSelf && Time.time >= mHideTime)
        {
            upgradeBombEffect.SetActive(false);
        }
    }
}
