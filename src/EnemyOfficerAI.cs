/*
 * NPC AI that stops at stopping distance and then runs an attack cycle. It waits attackTime,
 * attacks, holds still for attackDelayTime, and repeats. Both timers scale by animationSlow, so
 * slowing effects stretch the cycle.
 */
using UnityEngine;

public class EnemyOfficerAI : NpcAI
{
    public float attackDelayTime = 2.5f;
    float attackDelayTimeCheck;
    bool isAttakReady = false;

    protected override void Awake()
    {
        base.Awake();

        // Starting at the full delay leaves the first cycle gated only by attackTime.
        attackDelayTimeCheck = attackDelayTime;
    }

    protected override bool AIProcess()
    {
        // Squared lengths are compared, which avoids a square root.
        bool isStop = direction.sqrMagnitude < Mathf.Pow(nav.stoppingDistance, 2);

        if (isStop)
        {
            // 공격 카운트 통과
            attackTimeCheck += Time.deltaTime * npcCharacter.animationSlow;
            attackDelayTimeCheck += Time.deltaTime * npcCharacter.animationSlow;

            // Attacking enters the ready phase, and attackDelayTime later the phase ends and the
            // attack count restarts.
            if (attackTimeCheck > attackTime && !isAttakReady)
            {
                npcAnimator.Attack();
                isAttakReady = true;
                attackDelayTimeCheck = 0f;
            }
            else if (attackDelayTimeCheck > attackDelayTime && isAttakReady)
            {
                isAttakReady = false;
                attackTimeCheck = 0f;
            }

            // The enemy turns toward the target only outside an attack, at a rate scaled by
            // animationSlow.
            if (isAttakReady == false)
            {
                // 바라보기
                var angle = Mathf.Atan2(direction.x, direction.z) * Mathf.Rad2Deg;
                var eAngle = transform.eulerAngles;
                eAngle.y = Mathf.MoveTowardsAngle(eAngle.y, angle, Time.deltaTime * attackAngleSpeed * npcCharacter.animationSlow);
                transform.rotation = Quaternion.Euler(eAngle);
            }
        }

        return isStop;
    }
}
