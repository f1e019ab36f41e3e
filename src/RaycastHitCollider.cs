using UnityEngine;

/// <summary>
/// Shot hit test: one ray against characters ("Player", "Enemy") and the ground ("Plane").
/// </summary>
public class RaycastHitCollider : HitCollider
{
    /// <summary>
    /// The ray reaches as far as the bullet flies in one second (speed). A target carrying a hit
    /// tag is hit and, while penetration allows, the ray goes on through it; anything else stops
    /// it. Returns the distance from start to where the ray stopped, 0 when it flew free.
    /// length is the caller's muzzle offset ahead of start; the ray itself starts at start.
    /// </summary>
    public float Shoot(Vector3 start, Vector3 dir, float speed, float length)
    {
        if (isDisable)
        {
            return 0f;
        }

        int layerMask = LayerMask.GetMask("Plane", "Player", "Enemy");
        float distance = 0f;
        int penetrationCount = 0;
        RaycastHit hit;

        while (Physics.Raycast(start, dir, out hit, speed - distance, layerMask))
        {
            distance += hit.distance;

            Character target = hit.collider.GetComponentInParent<Character>();
            if (!IsHitTarget(target))
            {
                return distance;
            }

            HitTarget(target, penetrationCount);

            if (penetrationCount >= penetration)
            {
                return distance;
            }
            penetrationCount++;

            // Goes on from just inside the target, which a ray starting inside a collider ignores.
            start = hit.point + dir * 0.01f;
            distance += 0.01f;
        }

        return 0f;
    }
}
