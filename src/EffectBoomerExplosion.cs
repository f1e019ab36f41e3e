using UnityEngine;

/// <summary>
/// Blast left by an exploding enemy: shakes the camera, pushes the enemies near it, then goes.
/// The player's damage comes from the exploder's own attack collider.
/// </summary>
public class EffectBoomerExplosion : MonoBehaviour
{
    public float force = 5f;
    public float radius = 3f;
    public float lifeTime = 2f;

    /// <summary>
    /// power scales the push, e.g. 2 pushes twice as hard as 1.
    /// </summary>
    public void SetEffect(int power)
    {
        SingletonMonoBehaviour<CameraShake>.Instance.ShakeSmoot();
        EnemyMgr.SetEnemyExplosion(force * power, transform.position, radius);

        Destroy(gameObject, lifeTime);
    }
}
