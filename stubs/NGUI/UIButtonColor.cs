// Stand-in for NGUI's UIButtonColor: would tint tweenTarget (this object when none is given) as the
// button is pressed. Nothing is drawn, so it only keeps its target.
using UnityEngine;

public class UIButtonColor : MonoBehaviour
{
    public GameObject tweenTarget;

    private void Awake()
    {
        if (tweenTarget == null)
        {
            tweenTarget = gameObject;
        }
    }
}
