/*
 * Loads an effect prefab from path and attaches it to this object, but only when the current scene
 * LOD is below lodFilter. E.g. lodFilter 2 loads the effect at LOD 0 and 1 but not at 2 or 3, and
 * lodFilter 0 never loads it.
 */
using System;
using Assets.Scripts.Common;
using UnityEngine;

public class LODParticle : MonoBehaviour
{
    public string path;

    public int lodFilter;

    public bool autoLoad = true;

    private void Awake()
    {
        if (this.autoLoad)
        {
            this.LoadEffect();
        }
    }

    public void LoadEffect()
    {
        if (QualityMgr.SceneLOD < this.lodFilter && this.path != null)
        {
            GameObject original = MonoSingleton<ResourceLoader>.GetInstance().LoadObject(this.path) as GameObject;
            if (null != original)
            {
                GameObject gameObject = UnityEngine.Object.Instantiate(original) as GameObject;
                if (null != gameObject)
                {
                    Transform transform = gameObject.transform;
                    Vector3 localPosition = transform.localPosition;
                    Vector3 localScale = transform.localScale;
                    Quaternion localRotation = transform.localRotation;
                    // The local pose is saved before reparenting and reapplied after, so the
                    // prefab keeps its pose relative to this object.
                    transform.parent = base.transform;
                    transform.localPosition = localPosition;
                    transform.localRotation = localRotation;
                    transform.localScale = localScale;
                }
            }
        }
    }
}
