using UnityEngine;

/// <summary>
/// The logical body of a walking character: its fixed-point location and the ground height
/// under it. It starts where its object stands.
/// </summary>
public class ActorRoot : MonoBehaviour
{
    public VInt3 location;
    public VInt groundY;

    void Awake()
    {
        location = new VInt3(transform.position);
        groundY = new VInt(location.y);
    }
}
