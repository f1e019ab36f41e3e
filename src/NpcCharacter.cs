/*
 * Shared enemy character. SetAbility configures it from an NpcAbility at a given level: it wires
 * the animator into the AI and derives damage, health, speed, experience, score and an item drop
 * table. Animation attack events call AttackStart and AttackStop, which subclasses override to
 * fire their attacks, and OnHit applies the stored damage to whatever a hit collider reports. Hit
 * shows a damage message, subtracts health, and then either calls Dead or plays a hit reaction.
 * Dead notifies listeners and EnemyMgr, then rolls for a drop.
 */
using UnityEngine;
using System.Collections.Generic;

public abstract class NpcCharacter : Character {
	public GameObject deadEffect;
	public string[] attackSound;

	public UIEnemyPositionIcon positionIcon {
		get;
		set;
	}

	public NpcAI npcAI {
		get;
		protected set;
	}

	public NpcAnimator npcAnimator {
		get;
		protected set;
	}

	public NpcAbility ability {
		get;
		private set;
	}

	public bool isOperation {
		get;
		private set;
	}

	public string id {
		get;
		private set;
	}

	public int level {
		get;
		private set;
	}

	public int experience {
		get;
		private set;
	}

	public int score {
		get;
		private set;
	}

	protected int damage;

	public bool isHitType;

	Dictionary<string, int> dropList = new Dictionary<string, int>();

	public string NpcTag
	{
		get; private set;
	}

	protected override void Awake () {
		base.Awake();
		// Found in Awake so it exists before SetAbility and RestMoveSpeed use it.
		npcAI = GetComponentInChildren<NpcAI>();
	}

	protected override void Start () {
		base.Start ();
	}

	protected override void Update () {
		base.Update ();
	}

	private void SetHealth ( int health ) {
		Health = MaxHealth = health;
	}

	protected virtual void OnHit ( HitCollider hitCollider, Character target, int penetrationCount ) {
		target.Hit (damage, HitType.Normal, false, true);
	}

	protected virtual void AttackStart () {
		if (audioSource != null && attackSound != null && attackSound.Length != 0) {
			audioSource.PlayOneShot ( ResourceMgr.GetSound ( attackSound[Random.Range ( 0, attackSound.Length )] ) );
		}
	}

	protected virtual void AttackStop () {

	}

	protected virtual void Initialize () {

	}

	/// <summary>
	/// Only the AttackRight event is handled; isAttack chooses between starting and stopping the attack.
	/// </summary>
	public override void AttackEvent (bool isAttack, int attackEvent) {

        CharacterAnimator.AttackEvent e = (CharacterAnimator.AttackEvent)attackEvent;
		if ( isAttack ) {
			switch ( e ) {
			case CharacterAnimator.AttackEvent.AttackRight:
				AttackStart ();
				break;
			}
		} else {
			switch ( e ) {
			case CharacterAnimator.AttackEvent.AttackRight:
				AttackStop ();
				break;
			}
		}
	}

	public void SetAbility ( NpcAbility _ability, string _id, int _level, string _tag ) {
		id = _id;
		level = _level;
		NpcTag = _tag;

		// The animator must be assigned before RestMoveSpeed below, which calls
		// npcAnimator.SetMoveSpeed.
		npcAnimator = GetComponentAnimator<NpcAnimator>();

		characterAnimator = npcAnimator;

		npcAI.SetAnimator ( npcAnimator );
		characterParts.Reset ();
		ability = _ability;
		ability.SetLevel ( level );

		damage = (int)ability.GetAbilityLevel ( NpcAbility.LevelValue.Damage );
		SetHealth ( (int)ability.GetAbilityLevel ( NpcAbility.LevelValue.Health ) );
		// The ability value is scaled by 0.01, so 150 becomes 1.5 before RestMoveSpeed caps and
		// scales it.
		RestMoveSpeed ( ability.GetAbilityLevel ( NpcAbility.LevelValue.MoveSpeed ) * 0.01f);
		experience = (int)ability.GetAbilityOther ( NpcAbility.OtherValue.Experience );
		score = (int)ability.GetAbilityLevel ( NpcAbility.LevelValue.Score );
		int maxValue = 0;
		// Other values 1 to 9 become drop weights, with keys built from the "drop00{0}" pattern
		// and the index; values of zero or below are left out. dropList is not cleared, so a
		// second SetAbility call would make Dictionary.Add throw on a repeated key.
		for ( int i = 1; i <= 9; i++ ) {
			int v = (int)ability.GetAbilityOther ( (NpcAbility.OtherValue)i ); 
			if ( v > 0 ) {
				dropList.Add ( CustomMathf.StringFormat("drop00{0}", i ), v );
				if ( v > maxValue ) {
					maxValue = v;
				}
			}
		}
		// When no weight reaches 100, a "null" entry with weight 100 is added, and RandomItem
		// treats that entry as no drop.
		if ( maxValue < 100 ) {
			dropList.Add ( "null", 100 );
		}

		Initialize ();
	}

	protected override void RestMoveSpeed (float speed)
	{
		// The cap applies before moveSpeedOffset, so with an offset of 2 the speed is at most 5.
		if (speed>2.5f)
		{
			speed = 2.5f;
		}
		speed *= moveSpeedOffset;
		npcAI.SetSpeed ( speed);
		npcAnimator.SetMoveSpeed ( speed );
	}
	
	public override void Hit( int damage, bool isCritical, bool isAnim ) {
		if ( !isCritical ) {
			UICaracterMessage.EnemyHit( transform.position + characterCollider.center, damage );
			audioSource.PlayOneShot( ResourceMgr.GetSound("Gun_Hit_02") );
		} else {
			UICaracterMessage.EnemyCritical ( transform.position + characterCollider.center, damage  );
			audioSource.PlayOneShot( ResourceMgr.GetSound("Gun_Cri_Hit_01")  );
		}
		Health -= damage;

		characterParts.HitEffect ();

		// A hit that brings health to 0 or below calls Dead instead of a reaction; stunned,
		// uncontrollable or non-animated hits skip the reaction animation.
		if ( Health <= 0 ) {
			Dead ();
		} else if ( (currentDebuffs & Debuff.Stun) == 0 && !isUncontroll && isAnim ) {
			if (isHitType)
			{
				// Random.Range's int overload excludes its upper bound, so HitType is set to 0 or
				// 1.
				npcAnimator.AnimType (CharacterAnimator.hashIds.HitType, Random.Range (0, 2));
			}
			
			npcAnimator.Hit();
		}
	}

	void RandomItem () {

		// A "null" key means no drop; any other key looks up the item info, whose model is spawned
		// at the NPC's position.
		string key  = CustomMathf.WeightedRandomizer<string>( dropList );
		if ( key != "null" ) {
			ShopItemInfo info = TableMgr.GetItemInfo ( EItemType.Drop, key );
			DropItem item = CustomMathf.Instantiate<DropItem> ( ResourceMgr.GetDropItem ( info.modelName ), transform.position );
			item.SetData ( info );
		}
	}

	public override void Dead() {
		base.Dead();

		npcAnimator.Dead();
		isDead = true;
		if (deadEffect != null) {
			characterParts.RendererDisable ();
			var effect = CustomMathf.Instantiate<CharacterDeadEffect>( deadEffect, transform );
			effect.Play ( characterParts.GetMaterial() );
		}
		if (DeadCallback != null) {
			DeadCallback.Invoke( this );
		}
		EnemyMgr.EnemyDead ( this);
		
		RandomItem();
	}
}
