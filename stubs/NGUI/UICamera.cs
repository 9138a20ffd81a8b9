// Stand-in for NGUI's UICamera: the camera that would send input to the widgets. Here the input
// comes from UIScreenReader, and the camera only keeps the mask of layers the code sets.
// eventReceiverMask is an int until the engine stand-in has a LayerMask.
using UnityEngine;

[RequireComponent(typeof(Camera))]
public class UICamera : MonoBehaviour
{
    /// <summary>The layers whose objects receive input (-1 = all).</summary>
    public int eventReceiverMask = -1;
}
