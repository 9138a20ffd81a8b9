// Stand-in for Tasharen's UIFollowTarget (NGUI HUD Text): keeps a UI object over a scene object,
// seen through gameCamera and placed through uiCamera. targetOffset (added to the target's
// position) is the game's own addition.
using UnityEngine;

public class UIFollowTarget : MonoBehaviour
{
    public Transform target;
    public Camera gameCamera;
    public Camera uiCamera;
    public Vector3 targetOffset = Vector3.zero;

    private void Update()
    {
        if (target == null || gameCamera == null || uiCamera == null)
        {
            return;
        }
        Vector3 viewport = gameCamera.WorldToViewportPoint(target.position + targetOffset);
        transform.position = uiCamera.ViewportToWorldPoint(viewport);
        Vector3 pos = transform.localPosition;
        pos.z = 0f;
        transform.localPosition = pos;
    }
}
