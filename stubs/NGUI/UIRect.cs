// Stand-in for NGUI's UIRect: what widgets and panels share; here only their alpha, which
// TweenAlpha drives.
using UnityEngine;

public abstract class UIRect : MonoBehaviour
{
    public abstract float alpha { get; set; }
}
