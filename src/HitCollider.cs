using UnityEngine;

/// <summary>
/// Base of the attack hit tests. Only a Character whose GameObject tag is one of hitTags counts
/// as a target; onHit and then onEnter are called for it.
/// </summary>
public class HitCollider : MonoBehaviour
{
    public delegate void OnHit(HitCollider hitCollider, Character target, int penetrationCount);
    public delegate void OnEnter(Character target);

    public OnHit onHit;
    public OnEnter onEnter;

    /// <summary>
    /// How many targets a shot may pass through after the first one; 0 stops at the first.
    /// </summary>
    protected int penetration;
    protected string[] hitTags;
    protected bool isDisable;

    public void SetHitProperty(int penetration, string[] hitTags)
    {
        this.penetration = penetration;
        this.hitTags = hitTags;
    }

    protected bool IsHitTarget(Character target)
    {
        return target != null && hitTags != null && System.Array.IndexOf(hitTags, target.gameObject.tag) >= 0;
    }

    protected void HitTarget(Character target, int penetrationCount)
    {
        // The hit lands before onEnter: a knockback there makes the target invincible at once.
        if (onHit != null)
        {
            onHit(this, target, penetrationCount);
        }
        if (onEnter != null)
        {
            onEnter(target);
        }
    }

    /// <summary>
    /// For good: nothing is hit afterwards.
    /// </summary>
    public virtual void Disable()
    {
        isDisable = true;
    }
}
