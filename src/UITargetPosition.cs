using UnityEngine;

/// <summary>
/// Keeps this object at its target's position (effects that stay on a character).
/// </summary>
public class UITargetPosition : MonoBehaviour
{
    public Transform target;

    // After the frame's moves, so the effect sits where the target ended up.
    void LateUpdate()
    {
        if (target != null)
        {
            transform.position = target.position;
        }
    }
}
