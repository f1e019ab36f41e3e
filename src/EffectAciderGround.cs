using UnityEngine;

/// <summary>
/// Acid pool left by a projectile: hurts the player standing within radius every interval
/// seconds, then disappears after lifeTime.
/// </summary>
public class EffectAciderGround : MonoBehaviour
{
    public float lifeTime = 4f;
    public float radius = 1.5f;

    private float interval = 0.5f;
    private int damage;
    private float tickTime;

    public void SetEffect(float interval, int damage)
    {
        this.interval = interval;
        this.damage = damage;
        Destroy(gameObject, lifeTime);
    }

    void Update()
    {
        tickTime += Time.deltaTime;
        if (tickTime < interval)
        {
            return;
        }
        tickTime = 0f;

        // The same target the enemies chase: the alternative form while it is out.
        var playerMgr = SingletonMonoBehaviour<PlayerMgr>.Instance;
        Character target = playerMgr.alternativeCharacter;
        if (target == null)
        {
            target = playerMgr.playerCharacter;
        }

        // Measured on the ground plane only.
        Vector3 dir = target.transform.position - transform.position;
        dir.y = 0f;
        if (dir.sqrMagnitude < radius * radius)
        {
            target.Hit(damage, HitType.Normal);
        }
    }
}
