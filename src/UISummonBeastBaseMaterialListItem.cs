/*
 * One material slot. RefreshContent shows an item's icon, its owned/required count and its name,
 * or an empty placeholder, and remembers the item and slot index. SetEffectVisible toggles the
 * highlight and loads a particle from particlePath the first time it is shown. Clear destroys that
 * particle so the next show loads it again.
 */
using UnityEngine;
using Assets.Scripts.Common;

public class UISummonBeastBaseMaterialListItem : MonoBehaviour
{
    public UITexture icon;
    public UILabel emptyLabel;
    public UILabel numLabel;
    public UILabel nameLabel;
    public GameObject effect;

    public Transform effectParticle;
    public ParticleSystem particle;
    public string particlePath;

    public BaseItem data
    {
        get;
        private set;
    }

    public int index
    {
        get;
        private set;
    }

    public void RefreshContent(BaseItem item, int index)
    {
        if (item != null)
        {
            icon.mainTexture = item.GetIconTextrue();
            emptyLabel.gameObject.SetActive(false);
            if (null != numLabel)
            {
                // Shows the backpack count, then the required number: owning 3 of a needed 5 shows
                // "3/5".
                numLabel.text = MonoSingleton<BackpackManager>.GetInstance().GetBaseItemNum(item.id) + "/" + item.num;
            }
            if (nameLabel != null)
            {
                nameLabel.text = item.name;
            }
        }
        else
        {
            // The name label keeps its previous text when the slot is emptied.
            icon.mainTexture = null;
            emptyLabel.gameObject.SetActive(true);
            if (null != numLabel)
            {
                numLabel.text = null;
            }
        }

        data = item;
        this.index = index;
    }

    public void SetEffectVisible(bool value)
    {
        effect.SetActive(value);
        // The particle is loaded and played only when none exists yet; later shows just reactivate
        // the effect without calling Play again.
        if (value && null == particle)
        {
            GameObject obj = ResourceLoader.Load(particlePath) as GameObject;
            if (obj != null)
            {
                particle = UITools.Instantiate(obj, effectParticle, false).GetComponent<ParticleSystem>();
            }
            // If loading fails or the object has no ParticleSystem, particle stays null and the
            // next show tries again.
            if (null != particle)
            {
                particle.Play(true);
            }
        }
    }

    public void Clear()
    {
        if (null != particle)
        {
            GameObject.Destroy(particle.gameObject);
        }
        // Resetting the field lets SetEffectVisible(true) load a fresh particle.
        particle = null;
    }
}
