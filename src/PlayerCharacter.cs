/*
 * Drives the player's combat stats. It builds an Ability table from character info, then derives
 * max health, regeneration, move speed and weapon heat values from that table and from the
 * right-hand weapon. SetWeapon equips a weapon and swaps the animator, and SetAbility then applies
 * the stats and enables the PlayerController. Attack events from the animator fire or stop the
 * weapons and feed the overheat gauge, which Update drains while attacking is allowed; reaching
 * the cap locks attacks for one second. Damage, death and the timed revival coroutine share the
 * health, isDead and isInvincible state, and picked-up items restore health, lower heat or add
 * gold.
 */
using UnityEngine;
using System.Collections;

[RequireComponent(typeof(PlayerController))]
[RequireComponent(typeof(PlayerParts))]
public class PlayerCharacter : Character
{
	/// <summary>
	/// Per-character stat table in which each Value indexes a row, and the row's entry at that
	/// stat's current level is the stat's value.
	/// </summary>
	public class Ability : ObjectAbility
	{
		public enum Value
		{
			Defensive,
			Health,
			Recovery,
			MoveSpeed,
		}

		public Ability(CCharacterInfo info):base(info)
		{	}

		public int GetValue(Value value)
		{
			// Picks the stat's row, then the entry at the stat's current level, and truncates it
			// to int; with Health at level 2, the entry at index 2 of the Health row is returned.
			return (int)publicAbilitys[(int)value][publicAbilityLevel[(int)value]];
		}
	}

    protected PlayerController playerController;
    protected PlayerParts playerParts;
    protected PlayerAnimator playerAnimator;

    public Ability ability { get; private set; }

    int bulletQuantity;
    int magazineQuantity;

    /// <summary>
    /// Cooldown of the first selected skill, taken from the skill table by SetSkillAbility; it
    /// stays 0 when no skill is selected.
    /// </summary>
    public float skill1RefreshTime { get; private set; }

	protected int health;
	public int Health
	{
		get { return health; }
		set
		{
			// Clamped to 0..MaxHealth, so overkill damage stops at 0 and overhealing stops at the
			// maximum.
			health = Mathf.Clamp(value, 0, MaxHealth);

            // Any value below the maximum starts regeneration unless a RecoveryProcess is already
            // running, so coroutines do not stack.
            if(MaxHealth > health && !isRecovery)
            {
                StartCoroutine(RecoveryProcess());
            }
		}
	}

	/// <summary>
	/// Current heat; overheatValue is the heat per Gun shot or per second of continuous fire, and
	/// overheatCool is the cooling per second, both read from the right weapon.
	/// </summary>
	protected float _overheat;
	protected float overheatValue;
    protected float overheatCool;

    private bool isRecovery = false;
    /// <summary>
    /// True while a non-Gun weapon is firing; Update adds heat every frame during this time.
    /// </summary>
    private bool isAttackPush;
    /// <summary>
    /// Divisor for the per-frame heat change; at 1 second, overheatValue and overheatCool act as
    /// units per second.
    /// </summary>
    private float standardCoolingTime = 1f;
    /// <summary>
    /// Extra per-shot heat that SetAbilityLevelUp adds to overheatValue when a weapon ability with
    /// index 1 levels up.
    /// </summary>
    private float overheatIncreaseValue;
    /// <summary>
    /// Health restored per 5-second tick; while it is 0, RecoveryProcess exits immediately.
    /// </summary>
    private int recovery = 0;
    private int skillLevel;

    public float OverheatMax { get; protected set; }
	public float Overheat
	{
		get { return _overheat; }
		set
		{
			_overheat = Mathf.Clamp(value, 0.0f, OverheatMax);

			// At the cap, attacks are locked for one second; the isAttackPossibility check keeps a
			// second lockout from starting while one is running.
			if(Overheat >= OverheatMax && isAttackPossibility)
			{
				StartCoroutine(OverheatCoolTime(1));
			}
		}
	}

    public bool isAttackPossibility { get; private set; }

	protected override void Awake()
	{
		base.Awake();

        playerController = GetComponent<PlayerController>();
        playerParts = characterParts as PlayerParts;

        isAttackPossibility = true;

		// OverheatMax has to be set before Overheat, because the setter clamps against it.
		OverheatMax = 100;
		Overheat = 0;
	}

	protected override void Start()
	{
		playerAnimator = GetComponentInChildren<PlayerAnimator>();

		// Base speed factor of 1 until SetAbility applies the MoveSpeed stat.
		RestMoveSpeed(1);
    }

	protected override void Update()
	{
		base.Update();

        // Non-Gun weapons heat up continuously while held, whereas Gun weapons add heat per shot
        // in Attack; overheatValue 20 held for 0.5 s adds 10.
        if(playerParts.weaponType == PlayerParts.WeaponType.Squirt && isAttackPush)
        {
            Overheat += Time.deltaTime / standardCoolingTime * overheatValue;
        }

        // Cooling runs only while attacks are allowed, so during the lockout the heat stays at the
        // cap; while both run, the net change is (overheatValue - overheatCool) per second, e.g.
        // 30 - 10 = +20.
        if(isAttackPossibility)
        {
            Overheat -= Time.deltaTime / standardCoolingTime * overheatCool;
        }
	}

	private IEnumerator RecoveryProcess()
	{
        // Without a regeneration stat there is nothing to do, and isRecovery stays false so a
        // later Health change or Recovery level-up can start the loop.
        if(recovery == 0)
        {
            yield break;
        }

        isRecovery = true;

		while(MaxHealth > health)
		{
			yield return new WaitForSeconds(5f);
			// No regrowth while dead; a revival refills health and ends the loop.
			if(isDead) continue;

			// Adds to the field directly, bypassing the setter's clamp and restart check, so the
			// value can overshoot the maximum.
			health += recovery;

			// Shows the healed amount at the collider's centre.
			UICaracterMessage.Recovery(transform.position + characterCollider.center, recovery);
		}

		// Trims any overshoot; with max 100, health 97 and recovery 5, the last tick gives 102,
		// which becomes 100.
		health = MaxHealth;

		isRecovery = false;
	}

    private void HealthFull()
    {
        // MaxHealth comes from the Health stat at its current level, and the field is refilled
        // directly, so no recovery coroutine starts.
        MaxHealth = ability.GetValue(Ability.Value.Health);
        health = MaxHealth;
    }

    private void SetSkillAbility()
    {
        // Only the first selected skill sets the cooldown; with no selection, skill1RefreshTime is
        // left unchanged.
        if(GameDataMgr.playerData.selectSkills.Count != 0)
        {
            SkillInfo skillInfo = TableMgr.GetSkillInfo(GameDataMgr.playerData.selectSkills[0]);
            skill1RefreshTime = skillInfo.coolTime;
        }
    }

    /// <summary>
    /// ability must be created first, because every step below reads it. The
    /// weapon values read WeaponRight, so SetWeapon has to run before this. Input is enabled only
    /// after all stats are applied.
    /// </summary>
    public void SetAbility(CCharacterInfo info)
    {
        ability = new Ability(info);

        HealthFull();

        // Only MoveSpeed is applied here; Health is set by HealthFull, Defensive is read by Hit on
        // each call, and Recovery takes effect only through a level-up.
        SetChacterAbility((int)Ability.Value.MoveSpeed);
        SetWeaponAbility();
        SetSkillAbility();

        playerController.enabled = true;
    }

    /// <summary>
    /// Re-reads overheat, attack speed and cooling. SetWeaponValue ignores other indices.
    /// </summary>
    public void SetWeaponAbility()
    {
        SetWeaponValue((int)Weapon.Ability.GunValue.Overheat);
        SetWeaponValue((int)Weapon.Ability.GunValue.AttackSpeed);
        SetWeaponValue((int)Weapon.Ability.GunValue.Cooling);
    }

    public void LevelUp()
    {
        // Plays the level-up sound and spawns an effect that follows the player through
        // UITargetPosition.
        NGUITools.PlaySound(ResourceMgr.GetSound("Ingame_levelup"));

        Transform tf = CustomMathf.Instantiate<Transform>(ResourceMgr.GetEffect("FX_Player_LvUP"), transform.position);
        tf.gameObject.AddComponent<UITargetPosition>().target = transform;
    }

    public void SetWeapon(string id)
    {
        // Bones are re-scanned and both old weapons destroyed before the new right-hand weapon is
        // spawned into the hand bone.
        playerParts.Reset();
        playerParts.ReleaseWeapon();

        WeaponInfo info = TableMgr.GetWeaponInfo(id);

        playerParts.EquipWeaponRight(info);

        // The animator reference is refreshed and also stored in the base class's
        // characterAnimator before the weapon's controller is assigned.
        playerAnimator = this.GetComponentAnimator<PlayerAnimator>();
        characterAnimator = playerAnimator;

        playerAnimator.SetAnimatorController(info.aniControllerName);
    }

    // 캐릭터에 따른.
    private void SetChacterAbility(int index)
    {
        Ability.Value value = (Ability.Value)index;

        switch(value)
        {
            // Nothing is cached for Defensive, because Hit reads it on each call.
            case Ability.Value.Defensive:
                break;
            case Ability.Value.Health:
                // Refills health to the new maximum and resizes the UI health bar.
                HealthFull();

                IngameUIMgr.SetHealth(MaxHealth);
                break;
            case Ability.Value.Recovery:
                // Caches the per-tick amount and starts regeneration if it is not running; with a
                // value of 0 the coroutine exits at once.
                recovery = ability.GetValue(Ability.Value.Recovery);
                
                if(!isRecovery)
                    StartCoroutine(RecoveryProcess());
                break;
            case Ability.Value.MoveSpeed:
                // The stat is a percent bonus: a value of 20 gives a factor of 1.2, which
                // RestMoveSpeed then scales by moveSpeedOffset.
                RestMoveSpeed(1 + ability.GetValue(Ability.Value.MoveSpeed) * 0.01f);
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Every branch reads WeaponRight, so a right weapon has to be equipped before this runs.
    /// </summary>
    private void SetWeaponValue(int index)
    {
        if(index == (int)Weapon.Ability.GunValue.Overheat)
        {
            overheatValue = playerParts.WeaponRight.ability.GetValue(Weapon.Ability.GunValue.Overheat);
            overheatIncreaseValue = playerParts.WeaponRight.ability.GetAbilityLevel(2, 0, 1);
        }
        if(index == (int)Weapon.Ability.GunValue.AttackSpeed)
        {
            // Converts a percent to a factor, e.g. 150 becomes 1.5 for the animator's attack
            // speed.
            float weaponAS = 1 * playerParts.WeaponRight.ability.GetValue(Weapon.Ability.GunValue.AttackSpeed) * 0.01f;
            playerAnimator.AttackSpeed(weaponAS);
        }
        if(index == (int)Weapon.Ability.GunValue.Cooling)
        {
            overheatCool = playerParts.WeaponRight.ability.GetValue(Weapon.Ability.GunValue.Cooling);
        }
    }

	///능력치.
    public void SetAbilityLevelUp(int type, int abilityType, int index, int level)
    {
        if(type == 1)
        {
            // For index 1, the cached increment is added to the per-shot heat before the weapons
            // are levelled.
            if(index == 1)
            {
                overheatValue += overheatIncreaseValue;
            }

            playerParts.EquipLevelUp(abilityType, index, level);

            // Only abilityType 2 re-reads the cached weapon values.
            if(abilityType == 2)
            {
                SetWeaponValue(index);
            }
        }
        else if(type == 2)
        {
            ability.SetLevelUp(abilityType, index, level);
            SetChacterAbility(index);
        }
        else if(type == 4)
        {
            skillLevel = level;
        }
    }

    public void SetOverheat(float val)
    {
        Overheat = val;
    }

	protected override void RestMoveSpeed(float speed)
	{
        // Applies the inherited moveSpeedOffset; PlayerController.SetMoveSpeed then multiplies by
        // its own offset, so both factors end up in the final speed.
        speed *= moveSpeedOffset;

		playerController.SetMoveSpeed(speed);

        // GetComponentInChildren can return null, so the animator is updated only when one exists.
        if(playerAnimator != null)
        {
            playerAnimator.SetMoveSpeed(speed);    
        }
	}

	IEnumerator OverheatCoolTime(float time)
	{
		// PlayerController.Attack refuses attack input while this flag is false.
		isAttackPossibility = false;

		yield return new WaitForSeconds(time);

		isAttackPossibility = true;
	}

    #region Attack
    /// <summary>
    /// Called from animation events; with overheatValue 25, a Gun reaches a cap of 100 on the
    /// fourth shot and locks.
    /// </summary>
    private void Attack(Weapon weapon)
    {
        if(weapon == null)
        {
            return;
        }

        weapon.Attack();

        if(playerParts.weaponType == PlayerParts.WeaponType.Gun)
        {
            Overheat += overheatValue;
        }
        else
        {
            isAttackPush = true;
        }
    }

    private void AttackStop(Weapon weapon)
    {
        if(weapon == null)
        {
            return;
        }

        weapon.Stop();

        // Clearing the flag stops Update's continuous heating.
        isAttackPush = false;
    }

	public override void AttackEvent(bool isAttack, int attackEvent)
	{
        // The animation event passes an int that is cast to the animator's enum; only AttackRight
        // and AttackLeft have an effect.
        CharacterAnimator.AttackEvent index = (CharacterAnimator.AttackEvent)attackEvent;
		if(isDead)
			return;

        if(isAttack)
        {
            if(index == CharacterAnimator.AttackEvent.AttackRight)
            {
                Attack(playerParts.WeaponRight);
            }
            else if(index == CharacterAnimator.AttackEvent.AttackLeft)
            {
                Attack(playerParts.WeaponLeft);
            }
        }
        else
        {
            if(index == CharacterAnimator.AttackEvent.AttackRight)
            {
                AttackStop(playerParts.WeaponRight);
            }
            else if(index == CharacterAnimator.AttackEvent.AttackLeft)
            {
                AttackStop(playerParts.WeaponLeft);
            }
        }
    }

	public override void ResetDir(Vector3 dir)
    {
        base.ResetDir(dir);
        playerController.ResetRoot(dir);
    }
    #endregion

    #region HIT

    public override void Hit(int damage, bool isCritical, bool isAnim)
	{
        // Flat reduction by the Defensive stat, floored at 0: 12 damage with Defensive 5 deals 7,
        // and with Defensive 15 deals 0.
        int red = ability.GetValue(Ability.Value.Defensive);
        damage -= red;
        if(damage < 0)
        {
            damage = 0;
        }

        UICaracterMessage.PlayerHit(transform.position + characterCollider.center, damage);

		// Goes through the setter, so the result is clamped and regeneration restarts.
		Health -= damage;
        
        playerParts.HitEffect();

		if(Health <= 0)
		{
			Dead();
		}
		else
		{
            // No hit animation plays while the joystick reports attacking.
            if(JoystickController.Instance.isAttack)
            {
                return;
            }

            // The reaction also needs no stun, no loss of control and the caller's isAnim flag.
            if((currentDebuffs & Debuff.Stun) == 0 && !isUncontroll && isAnim)
			    playerAnimator.Hit();
		}
	}

    /// <summary>
    /// Stops all weapon output, then stops animation and controls before setting isDead and calling
    /// DeadCallback.
    /// </summary>
    public override void Dead()
    {
        playerParts.StopAttack();
        AttackStop(playerParts.WeaponRight);
        AttackStop(playerParts.WeaponLeft);
        playerAnimator.Dead();
        playerController.Dead();

        isDead = true;

        if(DeadCallback != null)
        {
            DeadCallback(this);
        }
    }

	/// <summary>
	/// type selects a profile of health fraction, total invincible seconds and armored seconds in
	/// the alternative form: 0 gives 5 s with no armor, 1 gives 30 s with 20 armored, and any other
	/// value gives 20 s with 10 armored.
	/// </summary>
	IEnumerator RevivalProcess(int type)
    {
        float health = 0;
        float invincible = 0;
        float armoredState = 0;
        if(type == 0)
        {
            health = 1;
            invincible = 5;
            armoredState = 0;
        }
        else if(type == 1)
        {
            health = 1;
            invincible = 30;
            armoredState = 20;
        }
        else
        {
            health = 1;
            invincible = 20;
            armoredState = 10;
        }

        // A fraction of 1 restores full health through the setter, which also ends any
        // RecoveryProcess loop.
        Health = (int)(MaxHealth * health);

        GameDataMgr.ingameData.playerInfo.isRevivalMiniGunState = (type == 1);
        GameDataMgr.ingameData.playerInfo.revaivalTime = invincible;

        playerAnimator.Revival();

        Transform tf = CustomMathf.Instantiate<Transform>(ResourceMgr.GetEffect("FX_Item_Revive"), transform.position);
        tf.gameObject.AddComponent<UITargetPosition>().target = transform;
        
        // The character stays dead for the 2.5 s wait, so attack events are ignored during it.
        yield return new WaitForSeconds(2.5f);

        PlayerCharacter target = null;
        if(type == 1 || type == 2)
        {
            // Switches to the minigun form and waits frame by frame until PlayerMgr exposes the
            // alternative character, which is then made invincible.
            SingletonMonoBehaviour<PlayerMgr>.Instance.ChangeMinigun(true);

            while(SingletonMonoBehaviour<PlayerMgr>.Instance.alternativeCharacter == null)
            {
                yield return 0;
            }

            SingletonMonoBehaviour<PlayerMgr>.Instance.alternativeCharacter.isInvincible = true;
            target = SingletonMonoBehaviour<PlayerMgr>.Instance.alternativeCharacter;
        }
        else
        {
            target = this;
        }

        // isInvincible is set before isDead clears.
        isInvincible = true;
        isDead = false;

        // The immortality effect follows whichever character is active.
        tf = CustomMathf.Instantiate<Transform>(ResourceMgr.GetEffect("FX_Item_Revive_Immortal"), target.transform.position);
        tf.gameObject.AddComponent<UITargetPosition>().target = target.transform;
        target.StateColorCheck();

        if(type == 1 || type == 2)
        {
            // After the armored period, control returns to this character and the effect moves
            // onto it.
            yield return new WaitForSeconds(armoredState);

            SingletonMonoBehaviour<PlayerMgr>.Instance.ChangeReturn(true);

            isInvincible = true;

            GameObject.Destroy(tf.gameObject);

            target = this;
            tf = CustomMathf.Instantiate<Transform>(ResourceMgr.GetEffect("FX_Item_Revive_Immortal"), target.transform.position);
            tf.gameObject.AddComponent<UITargetPosition>().target = target.transform;
            target.StateColorCheck();
        }

            // Remaining invincibility is the total minus the armored time: type 1 gives 30 - 20 =
            // 10 s, and type 0 gives the full 5 s.
            yield return new WaitForSeconds(invincible - armoredState);

            GameObject.Destroy(tf.gameObject);
            isInvincible = false;
            target.StateColorCheck();
            GameDataMgr.ingameData.playerInfo.revaivalTime = 0;
            // Lifts any attack lockout when invincibility ends.
            isAttackPossibility = true;

        }

	public void Revival(int type)
	{
		StartCoroutine(RevivalProcess(type));
	}
    #endregion

    #region RELOAD
    //Reload Animation!
    IEnumerator Roload(float time)
    {
        playerAnimator.Reload(true);
        playerParts.WeaponRight.Reload();

        yield return new WaitForSeconds(time);

        playerAnimator.Reload(false);
    }

    #endregion
    public void Skill1()
    {
        // Uses the level stored by SetAbilityLevelUp with type 4, which is 0 until then.
        SupportingFire.CreateSkill(skillLevel);
    }

    public void Skill2()
    {

    }
    //Item 
    public void ItemAcquisition(ShopItemInfo itemInfo)
    {
        NGUITools.PlaySound(ResourceMgr.GetSound("Ingame_itemget"));

        string effectID = string.Empty;

        // drop001-003 heal, drop004-006 lower heat, and drop007-009 add gold; each group also
        // picks its effect by size.
        switch(itemInfo.Id)
        {
            case "drop001":
            case "drop002":
            case "drop003":
                // Heals a percent of MaxHealth, rounded: 35 on a maximum of 120 heals 42, and the
                // setter clamps the total.
                Health += Mathf.RoundToInt(MaxHealth * (itemInfo.value[0] * 0.01f));

                if(itemInfo.Id == "drop001")
                    effectID = "FX_Item_SmallHeal";
                else if(itemInfo.Id == "drop002")
                    effectID = "FX_Item_LargeHeal";
                else if(itemInfo.Id == "drop003")
                    effectID = "FX_Item_FullHeal";
                break;
            case "drop004":
            case "drop005":
            case "drop006":

                // Lowers heat by a percent of OverheatMax; 50 removes 50 from a cap of 100, and
                // the setter floors the result at 0.
                Overheat -=  Mathf.RoundToInt(OverheatMax * (itemInfo.value[0] * 0.01f));

                if(itemInfo.Id == "drop004")
                    effectID = "FX_Item_SmallAmmo";
                else if(itemInfo.Id == "drop005")
                    effectID = "FX_Item_LargeAmmo";
                else if(itemInfo.Id == "drop006")
                    effectID = "FX_Item_FullAmmo";
                break;
            case "drop007":
            case "drop008":
            case "drop009":
                // For gold, value[0] is a flat amount rather than a percent.
                GameDataMgr.ingameData.playerInfo.gold += (int)itemInfo.value[0];

                if(itemInfo.Id == "drop007")
                    effectID = "FX_Item_SmallCoin";
                else if(itemInfo.Id == "drop008")
                    effectID = "FX_Item_LargeCoin";
                else if(itemInfo.Id == "drop009")
                    effectID = "FX_Item_FullCoin";
                break;
        }

        // Spawned at collider height above the player and set to follow it.
        Transform effect = CustomMathf.Instantiate<Transform>(ResourceMgr.GetEffect(effectID), transform.position + Vector3.up * characterCollider.height);
        effect.gameObject.AddComponent<UITargetPosition>().target = transform;
    }
}
