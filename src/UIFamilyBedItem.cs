/*
 * Shows one bed of the family rest room: a single name for a big bed, one or two names for a
 * shared bed, plus the occupant count.
 */
using UnityEngine;
public class UIFamilyBedItem : MonoBehaviour
{
    public UILabel _name1;
    public UILabel _name2;
    public UILabel _name3;
    public UILabel _count;

    public void RefreshContent(BedInfo info)
    {
        // All three name labels are hidden first, so a slot reused for another entry keeps none of
        // its old names. An empty entry with count 0 shows only the count.
        if (_name1 != null && _name2 != null && _name3 != null && _count != null)
        {
            _name1.gameObject.SetActive(false);
            _name2.gameObject.SetActive(false);
            _name3.gameObject.SetActive(false);

            if (info.isBigBed)
            {
                _name3.text = info.name1;
                _name3.gameObject.SetActive(true);
            }
            else
            {
                if (info.count == 1)
                {
                    _name1.gameObject.SetActive(true);
                    _name1.text = info.name1;
                }
                else if (info.count == 2)
                {
                    _name1.gameObject.SetActive(true);
                    _name1.text = info.name1;
                    _name2.gameObject.SetActive(true);
                    _name2.text = info.name2;
                }
            }

            _count.text = info.count.ToString();

        }
    }
}
