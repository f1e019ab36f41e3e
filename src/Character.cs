/*
 * Abstract base for every character: it holds health, physics, audio and a set of debuff flags,
 * and updates them each frame. Blaze, Freezing and Poison each keep a DebuffProperty record.
 * SetDebuffProperty refreshes that record, and the matching process coroutine reads it to deal
 * periodic damage through Hit. Stun and Fetters end through TimeProcess, and Slow ends through a
 * decaying slowTime and zone counts checked in SlowCheck. Each write to currentDebuffs runs
 * StateColorCheck to retint the renderers. This class never assigns characterAnimator, so a
 * subclass has to set it before a knockback starts.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public abstract class Character : MonoBehaviour
{
    private new Rigidbody rigidbody;
    public delegate void deadCallback(Character charcter);
    public deadCallback DeadCallback;
    public int MaxHealth { get; protected set; }
    public int Health { get; protected set; }
    public new Transform transform { get; private set; }
    public bool isDead { get; protected set; }
    public AudioSource audioSource { get; private set; }
    public CapsuleCollider characterCollider { get; private set; }

    /// <summary>
    /// The setter clamps to 0..1 and also sets targetMoveSlow and moveSlow to the same value. While
    /// the animation factor is changing, it therefore overrides any Slow target set by SetDebuff.
    /// </summary>
    public float animationSlow
    {
        get { return _animationSlow; }
        private set
        {
            _animationSlow = Mathf.Clamp01(value);
            targetMoveSlow = _moveSlow = _animationSlow;
            if (characterAnimator != null) characterAnimator.AnimSpeed(_animationSlow);
        }
    }
    private float _animationSlow = 1.0f;

    public float moveSlow
    {
        get { return _moveSlow; }
        private set { _moveSlow = Mathf.Clamp01(value); }
    }
    private float _moveSlow = 1.0f;
    public float moveSpeed
    {
        get;
        private set;
    }
    public float moveSpeedOffset = 1.0f;
    protected float targetMoveSlow = 1.0f;
    /// <summary>
    /// FreezingProcess lowers this value, and it is restored to 1 when freezing ends or
    /// DebuffClearAll runs.
    /// </summary>
    protected float targetAmimSlow = 1.0f;

    public Debuff currentDebuffs
    {
        get { return _currentDebuffs; }
        private set
        {
            _currentDebuffs = value;
            StateColorCheck();
        }
    }
    private Debuff _currentDebuffs;
    protected CharacterParts characterParts;
    protected CharacterAnimator characterAnimator;
    private IEnumerator knockbackProcess = null;

    public bool isInvincible { get; set; }
    public bool isUncontroll { get; private set; }

    /// <summary>
    /// Remaining Slow time, in units that Update drains at ten per second.
    /// </summary>
    private float slowTime;
    /// <summary>
    /// Shortest tick interval for Blaze and Poison, reached at their maximum stack count.
    /// </summary>
    private float hitLimit = 0.4f;
    /// <summary>
    /// Counts overlapping debuff zones per flag through DebuffColliderEnter/Exit. Only the Slow
    /// count is read, in SlowCheck.
    /// </summary>
    private Dictionary<Debuff, int> debuffColliderCount = new Dictionary<Debuff, int>();
    private DebuffProperty blazeProperty = new DebuffProperty(1.0f, 3);
    private DebuffProperty freezingProperty = new DebuffProperty(1.0f, 3);
    private DebuffProperty poisonProperty = new DebuffProperty(1.5f, 5);

    /// <summary>
    /// Per-debuff state. reiterationCount is the stack count (1..maxReiteration once applied).
    /// maxDmage, criProbability, criValue and accuracy hold the strongest application so far.
    /// process is the running coroutine. reiterationTime gates how often a new application is
    /// accepted.
    /// </summary>
    private class DebuffProperty
    {
        public int reiterationCount = 0;
        public int maxDmage = 0;
        public float time = 0f;
        public float criProbability = 0f;
        public float criValue = 0f;
        public float accuracy = 0f;
        public IEnumerator process = null;
        public GameObject effect = null;
        private DebuffProperty() { }
        public DebuffProperty(float _reiterationTime, int _maxReiteration)
        {
            reiterationTime = new Timer(_reiterationTime, false);
            maxReiteration = _maxReiteration;
        }
        public Timer reiterationTime { get; private set; }
        public int maxReiteration { get; private set; }
    }

    protected virtual void Awake()
    {
        transform = GetComponent<Transform>();
        rigidbody = GetComponent<Rigidbody>();
        characterCollider = GetComponent<CapsuleCollider>();
        audioSource = GetComponent<AudioSource>();
        audioSource.volume = NGUITools.soundVolume;
        characterParts = GetComponent<CharacterParts>();

        // characterParts has to be fetched first, because this setter calls StateColorCheck.
        // StateColor does nothing until CharacterParts.Start fills its renderer list.
        currentDebuffs = Debuff.None;
        isDead = false;
        isInvincible = false;
        isUncontroll = false;

        // Every Debuff value gets a zero count, so DebuffColliderEnter/Exit can index the
        // dictionary directly.
        foreach (Debuff key in System.Enum.GetValues(typeof(Debuff))) debuffColliderCount.Add(key, 0);
    }

    protected virtual void Start()
    {

    }

    protected virtual void Update()
    {
        // Only one factor moves per frame, at 1 unit per second. If targetAmimSlow drops from 1 to
        // 0.5, the animation eases there over 0.5 s, and moveSlow follows it through the setter
        // before moving toward its own target.
        if (targetAmimSlow == animationSlow)
        {
            moveSlow = Mathf.MoveTowards(moveSlow, targetMoveSlow, 1.0f * Time.deltaTime);
        }
        else
        {
            animationSlow = Mathf.MoveTowards(animationSlow, targetAmimSlow, 1.0f * Time.deltaTime);
        }

        // slowTime can dip below zero for one frame before the else branch pins it to exactly 0,
        // which the equality test below depends on. A Slow durationTime of 3 lasts about 0.3 s.
        if (slowTime > 0f) slowTime -= Time.deltaTime * 10f;
        else slowTime = 0f;
        // A timed Slow ends once its time has run out, unless a slow zone still holds it.
        if (slowTime == 0f && (currentDebuffs & Debuff.Slow) != 0) SlowCheck();

        // Pitch follows timeScale, so sounds slow down with game time.
        audioSource.pitch = Time.timeScale;
        audioSource.volume = NGUITools.soundVolume;
    }

    /// <summary>
    /// Clears stacks and stored damage. SetTimeUp lets the next application be accepted at once.
    /// The method also destroys the visual effect and stops the coroutine, so a stopped process
    /// skips its own cleanup.
    /// </summary>
    private void ResetProperty(DebuffProperty property)
    {
        property.reiterationCount = 0;
        property.maxDmage = 0;
        property.reiterationTime.SetTimeUp();

        if (property.effect != null) MonoBehaviour.Destroy(property.effect);
        if (property.process != null) StopCoroutine(property.process);
        property.process = null;
    }

    /// <summary>
    /// Cancels both attack events, then slides the character for 0.5 s while invincible and
    /// uncontrollable. Next it waits out an optional stun while vulnerable, then plays a 1 s
    /// recovery while invincible again. Finally it clears knockbackProcess, so Knockback accepts a
    /// new hit.
    /// </summary>
    protected IEnumerator KnockbackProcess(Vector3 knockDir, float moveLength, float stunTime)
    {
        AttackEvent(false, 1);
        AttackEvent(false, 0);

        isInvincible = true;
        isUncontroll = true;
        // knockback animation starting
        characterAnimator.AnimType(CharacterAnimator.hashIds.KnockbackState, 1);
        characterAnimator.Knockback();

        // knockback move processing
        float checkTime = 0f;
        Vector3 startPosition = transform.position;
        while (checkTime < 0.5f)
        {
            // Movement is interpolated from the start position by checkTime/0.5. The last frame
            // may stop short, for example at 0.49 s the character has covered 98% of moveLength.
            rigidbody.MovePosition(Vector3.Lerp(startPosition, startPosition + knockDir * moveLength, checkTime / 0.5f));
            checkTime += Time.deltaTime;
            yield return 0;
        }
        isInvincible = false;
        isUncontroll = false;

        // stun status
        if (stunTime > 0f)
        {
            // The wait below ends early if something clears Stun through DebuffClear.
            SetDebuff(Debuff.Stun, 0.0f, stunTime);

            checkTime = 0.0f;
            while (stunTime > checkTime && (currentDebuffs & Debuff.Stun) != 0)
            {
                checkTime += Time.deltaTime;
                yield return 0;
            }
        }

        isInvincible = true;
        isUncontroll = true;
        // revival ... wait end animation
        characterAnimator.AnimType(CharacterAnimator.hashIds.KnockbackState, 2);
        yield return new WaitForSeconds(1.0f);

        isInvincible = false;
        isUncontroll = false;
        // process end
        knockbackProcess = null;
    }

    /// <summary>
    /// Waits up to delayTime, or until the flag is cleared elsewhere, then clears it. Clearing goes
    /// through the setter, so the tint updates.
    /// </summary>
    private IEnumerator TimeProcess(Debuff debuff, float delayTime)
    {
        float time = 0f;
        while (delayTime > time && (currentDebuffs & debuff) != 0)
        {
            time += Time.deltaTime;
            yield return 0;
        }
        currentDebuffs &= ~debuff;
    }

    /// <summary>
    /// Runs until 4 s pass since the last accepted application, which refreshes blazeProperty.time,
    /// or until the flag is cleared. checkTime starts high, so the first tick hits at once.
    /// </summary>
    private IEnumerator BlazeProcess()
    {
        float durationTime = 4f; // 지속시간
        float delayTime = 1.5f; // 반복피해 딜레이시간
        float checkTime = 9999; // 딜레이시간 체크용

        while (durationTime > Time.time - blazeProperty.time && (currentDebuffs & Debuff.Blaze) != 0)
        {
            // The interval eases from 1.5 s at one stack to hitLimit at the maximum of 3. With 2
            // stacks, t is 0.5, giving 0.95 s.
            float time = Mathf.Lerp(delayTime, hitLimit, (float)(blazeProperty.reiterationCount - 1) / (blazeProperty.maxReiteration - 1));

            if (checkTime > time)
            {
                // Integer Random.Range excludes its upper bound, hence the +1. With maxDmage 10
                // and accuracy 0.6, damage is 6 to 10. CriticalDamage may then raise it by ref.
                int damage = UnityEngine.Random.Range(
                    Mathf.RoundToInt(blazeProperty.maxDmage * blazeProperty.accuracy),
                    blazeProperty.maxDmage + 1);

                bool isCritical = CustomMathf.CriticalDamage(ref damage, blazeProperty.criProbability, blazeProperty.criValue);

                Hit(damage, HitType.Normal, isCritical);

                checkTime = 0f;
            }

            checkTime += Time.deltaTime;
            yield return 0;
        }
        currentDebuffs &= ~Debuff.Blaze;
        ResetProperty(blazeProperty);
    }

    private IEnumerator FreezingProcess()
    {
        float durationTime = 4f; // 지속시간
        float delayTime = 1.5f; // 반복피해 딜레이시간
        float time = delayTime;

        while (durationTime > Time.time - freezingProperty.time && (currentDebuffs & Debuff.Freezing) != 0)
        {
            // The animation target drops with stacks: 1 stack gives 1, 2 stacks give 0.5, 3 stacks
            // give 0. It is only ever lowered while the process runs.
            float speed = Mathf.Lerp(1f, 0f, (float)(freezingProperty.reiterationCount - 1) / (freezingProperty.maxReiteration - 1));
            if (targetAmimSlow > speed)
            {
                targetAmimSlow = speed;
            }

            // time starts equal to delayTime and the test is strict, so the first hit lands on the
            // second frame, then every 1.5 s.
            if (time > delayTime)
            {
                int damage = UnityEngine.Random.Range(
                    Mathf.RoundToInt(freezingProperty.maxDmage * freezingProperty.accuracy),
                    freezingProperty.maxDmage + 1);

                bool isCritical = CustomMathf.CriticalDamage(ref damage, freezingProperty.criProbability, freezingProperty.criValue);

                Hit(damage, HitType.Normal, isCritical);

                time = 0f;
            }

            time += Time.deltaTime;
            yield return 0;
        }
        // Restores animation speed, which ResetProperty would skip if the coroutine were stopped
        // from outside.
        targetAmimSlow = 1f;
        currentDebuffs &= ~Debuff.Freezing;
        ResetProperty(freezingProperty);
    }


    private IEnumerator PoisonProcess()
    {
        float durationTime = 4f; // 지속시간
        float delayTime = 1.5f; // 반복피해 딜레이시간
        float checkTime = 9999; // 딜레이시간 체크용

        while (durationTime > Time.time - poisonProperty.time && (currentDebuffs & Debuff.Poison) != 0)
        {
            // Same interval rule as Blaze but over 5 stacks: 3 stacks give t 0.5 and 0.95 s.
            // Damage is always the stored maxDmage, before any critical.
            float time = Mathf.Lerp(delayTime, hitLimit, (float)(poisonProperty.reiterationCount - 1) / (poisonProperty.maxReiteration - 1));
            if (checkTime > time)
            {
                int damage = poisonProperty.maxDmage;
                bool isCritical = CustomMathf.CriticalDamage(ref damage, poisonProperty.criProbability, poisonProperty.criValue);

                Hit(damage, HitType.Normal, isCritical);

                checkTime = 0f;
            }
            checkTime += Time.deltaTime;
            yield return 0;
        }
        currentDebuffs &= ~Debuff.Poison;
        ResetProperty(poisonProperty);
    }

    public void StateColorCheck()
    {
        // Only one tint shows, by priority: invincible gold, then Blaze, Freezing, Poison, else
        // white.
        if (isInvincible) characterParts.StateColor(CustomMathf.IntToColor(255, 215, 0, 255)); // 무적 : 금색
        else if ((currentDebuffs & Debuff.Blaze) != 0) characterParts.StateColor(Color.red); // 불꽃폭발 : 빨강
        else if ((currentDebuffs & Debuff.Freezing) != 0) characterParts.StateColor(Color.blue); // 냉기폭발 : 파랑
        else if ((currentDebuffs & Debuff.Poison) != 0) characterParts.StateColor(Color.green); // 맹독 : 초록
        else characterParts.StateColor(Color.white); // 해당사항 없음 : 하양
    }

    /// <summary>
    /// Does nothing while reiterationTime is still running, so rapid reapplications neither stack
    /// nor extend the effect. An accepted call adds a stack, extends the duration through
    /// property.time and restarts the gate. It starts the process only if none runs, so the passed
    /// enumerator is otherwise discarded.
    /// </summary>
    private void SetDebuffProperty(int damage, float criProbability, float criValue, float accuracy, DebuffProperty property, IEnumerator process)
    {
        if (property.reiterationTime.timeup)
        {
            // The increment happens inside the Clamp. A count already at a max of 3 becomes 4 and
            // is clamped back to 3.
            property.reiterationCount = Mathf.Clamp(property.reiterationCount += 1, 1, property.maxReiteration);

            // Damage and critical values are replaced only by a strictly stronger hit.
            if (damage > property.maxDmage)
            {
                property.maxDmage = damage;
                property.criProbability = criProbability;
                property.criValue = criValue;
                property.accuracy = accuracy;
            }
            property.time = Time.time;
            property.reiterationTime.Start();
            if (property.process == null)
            {
                property.process = process;
                StartCoroutine(property.process);
            }
        }
    }

    public void SetWorldMovespeed(float speed)
    {
        moveSpeed = speed;
    }
    /// <summary>
    /// Returns T from the children. If T is missing, it is added to the first child Animator's
    /// GameObject. If there is no Animator, it logs an error and returns null.
    /// </summary>
    protected T GetComponentAnimator<T>() where T : CharacterAnimator
    {
        T component = GetComponentInChildren<T>();
        if (component == null)
        {
            var animator = GetComponentInChildren<Animator>();
            if (animator == null)
            {
                Debug.LogError("existence is animator!!");
                return null;
            }
            else
            {
                component = animator.gameObject.AddComponent<T>();
            }
        }
        return component;
    }

    public virtual void ResetDir(Vector3 dir)
    {
        // Atan2(x, z) measures yaw from +z, so direction (1,0,0) gives 90°. Only the y angle
        // changes.
        float angle = Mathf.Atan2(dir.x, dir.z) * Mathf.Rad2Deg;
        Vector3 eAngle = transform.eulerAngles;
        eAngle.y = angle;
        transform.eulerAngles = eAngle;
    }

    public void Knockback(Vector3 dir, float moveLength, float stunTime)
    {
        // Ignored while dead, stunned, invincible or already knocked back.
        if (isDead || (currentDebuffs & Debuff.Stun) != 0 || isInvincible || knockbackProcess != null)
        {
            return;
        }

        // Turns the character to face the source of the push.
        ResetDir(dir * -1);
        knockbackProcess = KnockbackProcess(dir, moveLength, stunTime);
        StartCoroutine(knockbackProcess);
    }

    public virtual void Dead()
    {
        // Hides the first Projector found in the children.
        GetComponentInChildren<Projector>().enabled = false;
    }

    /// <summary>
    /// Slow stays only while neither Stun nor Fetters is set and either slowTime remains or a slow
    /// zone still overlaps. Otherwise move speed returns to normal and the flag clears.
    /// </summary>
    private void SlowCheck()
    {
        if ((currentDebuffs & Debuff.Stun) == 0
            && (currentDebuffs & Debuff.Fetters) == 0
            && (slowTime > 0 || debuffColliderCount[Debuff.Slow] > 0))
            return;

        targetMoveSlow = 1.0f;
        currentDebuffs &= ~Debuff.Slow;
    }

    protected abstract void RestMoveSpeed(float speed);

    public abstract void Hit(int damage, bool isCritical, bool isAnim);
    public void Hit(int damage, HitType hitType, bool isCritical = false, bool isAnim = true)
    {
        // Invincible or dead characters and non-positive damage take nothing. Otherwise the call
        // goes to the subclass overload.
        if (isInvincible || isDead || damage <= 0)
        {
            return;
        }
        Hit(damage, isCritical, isAnim);
    }

    public void Force(Vector3 force)
    {
        // Both force methods apply instant impulses to the cached Rigidbody.
        rigidbody.AddForce(force, ForceMode.Impulse);
    }

    public void ExplosionForce(float force, Vector3 position, float radius)
    {
        rigidbody.AddExplosionForce(force, position, radius, 0f, ForceMode.Impulse);
    }

    public virtual void AttackEvent(bool isAttack, int eventType)
    {

    }

    public virtual void DeadEvent(int eventType)
    {

    }

    public void DebuffClear(Debuff debuff)
    {
        // Running processes see the missing flag on their next frame and end themselves.
        currentDebuffs &= ~debuff;
    }

    public void DebuffClearAll()
    {
        DebuffClear(~Debuff.None);
        // Stopping the freezing process skips its own speed restore.
        targetAmimSlow = 1f;
        // Stops the coroutines directly and destroys the effects, so damage ticks end immediately.
        ResetProperty(blazeProperty);
        ResetProperty(freezingProperty);
        ResetProperty(poisonProperty);
        StateColorCheck();
    }

    public void SetDebuff(Debuff debuff, float value, float durationTime)
    {
        // No criticals and accuracy 0, so Blaze and Freezing damage rolls from 0 to the full
        // value.
        SetDebuff(debuff, value, durationTime, 0f, 0f);
    }

    // debuff: 적용받을 debuff
    // value: 속박은 속도감소정도, 나머지는 데미지
    // durationTime: 정지, 속박, 속도감소의 지속시간 성분
    public void SetDebuff(Debuff debuff, float value, float durationTime, float criProbability, float criValue, float accuracy = 0)
    {
        // For Blaze, Freezing and Poison, value is truncated to an int damage, so 7.9 becomes 7.
        // For Slow, value is a move factor.
        switch (debuff)
        {
            case Debuff.Blaze: // 불꽃폭발: 맞은 자리에 화염 범위 장판을 생성
                currentDebuffs |= debuff;
                if (blazeProperty.effect == null)
                {
                    // The effect is spawned once, and ResetProperty destroys it when the debuff
                    // ends.
                    blazeProperty.effect = CustomMathf.Instantiate<Transform>(ResourceMgr.GetEffect("Flamethrower_Burn"), transform).gameObject;
                }
                SetDebuffProperty((int)value, criProbability, criValue, accuracy, blazeProperty, BlazeProcess());
                break;
            case Debuff.Freezing: // 냉기폭발: 캐릭터 주위에 균일한 범위의 피해와 감속을 온몸에 얼린자국 효과
                currentDebuffs |= debuff;
                if (freezingProperty.effect == null)
                {
                    freezingProperty.effect = CustomMathf.Instantiate<Transform>(ResourceMgr.GetEffect("Flamethrower_Cold"), transform).gameObject;
                }
                SetDebuffProperty((int)value, criProbability, criValue, accuracy, freezingProperty, FreezingProcess());
                break;
            case Debuff.Poison: // 맹독폭발: 주사기에 맞은자리에 녹색램피를 생성 “2초동안 초당 3%의 피해를 입히며 장판이 지속 된다.
                currentDebuffs |= debuff;
                SetDebuffProperty((int)value, criProbability, criValue, accuracy, poisonProperty, PoisonProcess());
                break;
            case Debuff.Stun: // 정지: 사출기에 맞은 뒤 잠시동안 이동속도, 공격속도, 격발속도 하락.
                // A repeated Stun while stunned does not extend its duration. SlowCheck then drops
                // any Slow.
                if ((currentDebuffs & debuff) == 0)
                {
                    currentDebuffs |= debuff;
                    StartCoroutine(TimeProcess(debuff, durationTime));
                }
                SlowCheck();
                break;
            case Debuff.Fetters: // 일정시간 이동불가 (속도 0)
                if ((currentDebuffs & debuff) == 0)
                {
                    currentDebuffs |= debuff;
                    StartCoroutine(TimeProcess(debuff, durationTime));
                }
                if ((currentDebuffs & Debuff.Stun) == 0) SlowCheck();
                break;
            case Debuff.Slow: // 일정시간 이동속도와 공격속도 감소
                // Stun and Fetters block new Slow values. Otherwise the longer time and the
                // stronger factor win, so 0.7 then 0.5 gives 0.5, and a later 0.8 is ignored.
                if ((currentDebuffs & Debuff.Stun) == 0 && (currentDebuffs & Debuff.Fetters) == 0)
                {
                    if (durationTime > slowTime)
                    {
                        slowTime = durationTime;
                    }
                    if (targetMoveSlow > value)
                    {
                        targetMoveSlow = value;
                    }
                }
                break;
        }
        // Runs for every case, so Slow gets its flag even when its block above was skipped.
        currentDebuffs |= debuff;
    }

    public void DebuffColliderEnter(Debuff debuff)
    {
        debuffColliderCount[debuff]++;
    }

    public void DebuffColliderExit(Debuff debuff)
    {
        debuffColliderCount[debuff]--;
        // Leaving a zone ends Slow at once if no timed slow remains.
        SlowCheck();
    }
}
