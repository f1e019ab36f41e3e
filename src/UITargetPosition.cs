using UnityEngine;

/// <summary>
/// Keeps this object at its offset from its target (effects that stay on a character).
/// </summary>
public class UITargetPosition : MonoBehaviour
{
    public Transform target;

    Vector3 offset;

    // The offset the effect had from its target when it began to follow.
    void Start()
    {
        if (target != null)
        {
            offset = transform.position - target.position;
        }
    }

    // After the frame's moves, so the effect sits where the target ended up.
    void LateUpdate()
    {
        if (target != null)
        {
            transform.position = target.position + offset;
        }
    }
}
