/*
 * Abstract wrapper around an Animator. It turns animation events into Character.AttackEvent and
 * DeadEvent calls, and offers trigger and parameter setters. Parameter hashes are computed once by
 * the first Awake and shared statically. The owning Character is found in Start, so event calls
 * that reach character need Start to have run.
 */
using UnityEngine;

public abstract class CharacterAnimator : MonoBehaviour
{
    public enum AttackEvent { AttackRight, AttackLeft }
    /// <summary>
    /// Precomputed Animator parameter hashes, so calls avoid hashing strings each time.
    /// </summary>
    public class HashIds
    {
        public HashIds()
        {
            Attack = Animator.StringToHash("Attack");
            Hit = Animator.StringToHash("Hit");
            Dead = Animator.StringToHash("Dead");
            Move = Animator.StringToHash("Move");
            Reload = Animator.StringToHash("Reload");
            AttackSpeed = Animator.StringToHash("AttackSpeed");
            MoveSpeed = Animator.StringToHash("MoveSpeed");
            AttackType = Animator.StringToHash("AttackType");
            MoveType = Animator.StringToHash("MoveType");
            HitType = Animator.StringToHash("HitType");
            DeadType = Animator.StringToHash("DeadType");
            Knockback = Animator.StringToHash("Knockback");
            KnockbackState = Animator.StringToHash("KnockbackState");
            Revival = Animator.StringToHash("Revival");
        }
        public int Attack { get; private set; }
        public int Hit { get; private set; }
        public int Dead { get; private set; }
        public int Move { get; private set; }
        public int AttackSpeed { get; private set; }
        public int MoveSpeed { get; private set; }
        public int AttackType { get; private set; }
        public int MoveType { get; private set; }
        public int HitType { get; private set; }
        public int DeadType { get; private set; }
        public int Reload { get; private set; }
        public int Knockback { get; private set; }
        public int KnockbackState { get; private set; }
        public int Revival { get; private set; }
    }

    public static HashIds hashIds { get; protected set; }
    protected Character character;
    protected Animator animator;
    protected float moveSpeed = 1.0f;
    private Timer hitTime = new Timer(0.5f, false);

    protected virtual void Awake()
    {
        if (hashIds == null)
        {
            hashIds = new HashIds();
        }
        animator = GetComponent<Animator>();
    }

    protected virtual void Start()
    {
        character = GetComponentInParent<Character>();
    }

    protected virtual void Update()
    {

    }

    /// <summary>
    /// Any type other than AttackLeft (1) maps to AttackRight (0), so 5 gives 0.
    /// </summary>
    private int GetAttackEvent(int type)
    {
        int eventType = 0;
        if (type == (int)AttackEvent.AttackLeft) eventType = (int)AttackEvent.AttackLeft;

        return eventType;
    }

    public void AttackEventEnter(int type)
    {
        // On the last layer, entry is skipped when the next state is tagged AttackExit.
        if (animator.GetNextAnimatorStateInfo(animator.layerCount - 1).IsTag("AttackExit"))
        {
            return;
        }
        character.AttackEvent(true, GetAttackEvent(type));
    }

    public void AttackEventExit(int type)
    {
        character.AttackEvent(false, GetAttackEvent(type));
    }

    public void AttackEventStay(int type)
    {
        // Re-fires the attack only in an AttackStay state and only when the next state's
        // normalizedTime reads 0.
        if (animator.GetCurrentAnimatorStateInfo(animator.layerCount - 1).IsTag("AttackStay"))
        {
            if (animator.GetNextAnimatorStateInfo(animator.layerCount - 1).normalizedTime == 0f)
            {
                character.AttackEvent(true, GetAttackEvent(type));
            }
        }
    }

    public void DeadEvent(int type)
    {
        character.DeadEvent(type);
    }

    public void Knockback()
    {
        // Rebind resets the animator before the trigger is set.
        animator.Rebind();
        animator.SetTrigger(hashIds.Knockback);
    }

    public void SetMoveSpeed(float speed)
    {
        moveSpeed = speed;
    }

    public virtual void Dead()
    {
        // Death always plays at normal speed, ignoring any slow.
        animator.Rebind();
        animator.speed = 1f;
        animator.SetFloat(hashIds.MoveSpeed, 1f);
        animator.SetTrigger(hashIds.Dead);
    }

    public virtual void Hit()
    {
        // Hit reactions are throttled to one per 0.5 s by hitTime.
        if (!hitTime.timeup) return;
        animator.SetTrigger(hashIds.Hit);
        hitTime.Start();
    }

    public void AnimType(int id, int type)
    {
        animator.SetInteger(id, type);
    }

    public void AnimSpeed(float f)
    {
        // Ignored until Start finds the character. A dead character always animates at speed 1.
        if (character != null)
        {
            if (character.isDead) f = 1f;
            animator.speed = f;
        }
    }
}
