// Stand-in for NGUI's UIAnchor: would keep the object at a side of the screen. There is no screen
// here, so it is only a component the code turns on and off.
using UnityEngine;

public class UIAnchor : MonoBehaviour
{
}
