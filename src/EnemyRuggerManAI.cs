/*
 * Charge-attack AI. Once the target is within the agent's stopping distance, AIProcess starts one
 * AttackProcess coroutine and keeps returning true, so NpcAI halts navigation. The coroutine turns
 * toward the target while it winds up for attackTime. It then dashes forward in FixedUpdate until
 * it has moved attackMoveLength or Hit sets isHit, and waits five seconds before another charge
 * can start.
 */
using UnityEngine;
using System.Collections;

public class EnemyRuggerManAI : NpcAI {
	private int attackState;
	private bool isAttackState;
	private bool isHit;
	private bool isAttackMove;
	public float attackWaitTime = 2.0f;

	private float attackMoveLength = 20.0f;
	private float deshSpeed = 10.0f;

	protected override void Awake () {
		base.Awake();

		attackState = Animator.StringToHash("AttackState");
		isAttackState = false;
	}

	protected override bool AIProcess () {
		// 目標までの距離^2 < 停止ステータス^2 で停止
		bool isStoping = this.direction.sqrMagnitude < Mathf.Pow (this.nav.stoppingDistance, 2);

		// 目標に近づいたら
		if (isStoping)
		{
			if (!isAttackState) {
				// 攻撃開始！
				StartCoroutine(AttackProcess());
				// The flag blocks new coroutines until the coroutine's final step clears it, so
				// only one charge runs at a time.
				isAttackState = true;
			}
		}

		return isAttackState;
	}

	private IEnumerator AttackProcess() {

		npcAnimator.Attack();
		npcCharacter.audioSource.PlayOneShot ( ResourceMgr.GetSound("Zombie_charger_rush") );

		attackTimeCheck = 0.0f;
		while (attackTimeCheck < attackTime) {
			// Scaling by animationSlow lengthens the wind-up when the NPC is slowed; while
			// animationSlow is 0 the timer does not advance.
			attackTimeCheck += Time.deltaTime * npcCharacter.animationSlow;

			var angle =  Mathf.Atan2 (this.direction.x, this.direction.z) * Mathf.Rad2Deg;
			var euler = transform.eulerAngles;
			euler.y = Mathf.MoveTowardsAngle (euler.y, angle, Time.deltaTime * 200f);
			transform.rotation = Quaternion.Euler (euler);

			yield return 0;
		}

		attackTimeCheck = 0.0f;

		npcCharacter.audioSource.PlayOneShot ( ResourceMgr.GetSound("Zombie_charger_attack") );

		npcAnimator.AnimType(attackState, 1);
		yield return new WaitForSeconds(0.5f);

		npcAnimator.AttackEventEnter(0);

		var checkPos = this.transform.position;
		isAttackMove = true;

		// Squared distances avoid a square root: with attackMoveLength 20 the dash ends once the
		// squared distance reaches 400, that is 20 units from checkPos, or earlier on a hit.
		while (((checkPos-this.transform.position).sqrMagnitude < attackMoveLength *attackMoveLength) && !isHit)
			yield return 0;


		isAttackMove = false;

		npcAnimator.AnimType(attackState, 2);
		npcAnimator.AttackEventExit(0);

		yield return new WaitForSeconds(5.0f);

		npcAnimator.AnimType(attackState, 0);
		isAttackState = false;
		isHit = false;
	}

	public override void Hit() {
		npcCharacter.audioSource.PlayOneShot ( ResourceMgr.GetSound("Zombie_charger_rush_hit") );

		isHit = true;
	}

	private void FixedUpdate() {
		if (isAttackMove) {
			// In FixedUpdate, Time.deltaTime returns the fixed step, so the dash covers deshSpeed
			// (10) units per second at moveSlow 1.
			this.rigidbody.MovePosition( transform.position+transform.forward*deshSpeed*Time.deltaTime*npcCharacter.moveSlow );
		}
	}
}
