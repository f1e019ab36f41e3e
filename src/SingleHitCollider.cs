using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Trigger hit test: while the collider on this object is enabled (one opening), each target is
/// hit once. The opening's record is cleared whenever the collider is seen disabled.
/// </summary>
public class SingleHitCollider : HitCollider
{
    private Collider hitArea;
    private List<Character> hitTargets = new List<Character>();

    private Collider HitArea
    {
        get
        {
            if (hitArea == null)
            {
                hitArea = GetComponent<Collider>();
            }
            return hitArea;
        }
    }

    /// <summary>
    /// Starts a new opening at once, for callers that reopen the collider within one frame.
    /// </summary>
    public void ResetHitTargets()
    {
        hitTargets.Clear();
    }

    private void CheckClosed()
    {
        if (!HitArea.enabled)
        {
            hitTargets.Clear();
        }
    }

    void FixedUpdate()
    {
        CheckClosed();
    }

    void Update()
    {
        CheckClosed();
    }

    void LateUpdate()
    {
        CheckClosed();
    }

    private void TryHit(Collider other)
    {
        if (isDisable || !HitArea.enabled)
        {
            return;
        }

        Character target = other.GetComponentInParent<Character>();
        if (!IsHitTarget(target) || hitTargets.Contains(target))
        {
            return;
        }

        hitTargets.Add(target);
        HitTarget(target, hitTargets.Count - 1);
    }

    void OnTriggerEnter(Collider other)
    {
        TryHit(other);
    }

    // Stay covers a target that was already inside when the collider opened again.
    void OnTriggerStay(Collider other)
    {
        TryHit(other);
    }

    public override void Disable()
    {
        base.Disable();
        HitArea.enabled = false;
    }
}
