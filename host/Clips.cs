using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Plays the animation clips' events, as the engine would from the clips the art holds: an attack
/// clip calls AttackEventEnter at its start and AttackEventExit at its end while an attack is on,
/// and a death clip calls DeadEvent when it ends.
/// </summary>
public static class Clips
{
    public const float attackLength = 0.25f;
    public const float npcAttackLength = 0.5f;
    public const float deadLength = 1f;

    static Dictionary<CharacterAnimator, float> attackTimes = new Dictionary<CharacterAnimator, float>();
    static Dictionary<CharacterAnimator, float> deadTimes = new Dictionary<CharacterAnimator, float>();

    public static void Play(float deltaTime)
    {
        foreach (CharacterAnimator anim in Object.FindObjectsOfType(typeof(CharacterAnimator)))
        {
            Animator animator = anim.GetComponent<Animator>();
            if (animator.TakeTrigger("Dead"))
            {
                attackTimes.Remove(anim);
                deadTimes[anim] = 0f;
            }
            if (deadTimes.ContainsKey(anim))
            {
                deadTimes[anim] += deltaTime;
                if (deadTimes[anim] >= deadLength)
                {
                    deadTimes.Remove(anim);
                    anim.DeadEvent(0);
                }
                continue;
            }

            // The player's attack clip loops while the Attack bool is on; an enemy's plays once a
            // trigger. The charger raises its own events from its AI.
            bool isOn;
            float length;
            if (anim is PlayerAnimator)
            {
                isOn = animator.GetBool("Attack");
                length = attackLength / Mathf.Max(animator.GetFloat("AttackSpeed"), 0.1f);
            }
            else
            {
                isOn = animator.TakeTrigger("Attack") && anim.GetComponentInParent<EnemyRuggerManAI>() == null;
                length = npcAttackLength;
            }

            float time;
            if (attackTimes.TryGetValue(anim, out time))
            {
                time += deltaTime;
                if (time >= length || (anim is PlayerAnimator && !isOn))
                {
                    attackTimes.Remove(anim);
                    anim.AttackEventExit(0);
                }
                else
                {
                    attackTimes[anim] = time;
                }
            }
            else if (isOn)
            {
                attackTimes[anim] = 0f;
                anim.AttackEventEnter(0);
            }
        }
    }

    public static void Clear()
    {
        attackTimes.Clear();
        deadTimes.Clear();
    }
}
