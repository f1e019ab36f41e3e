/*
 * Self-destructing enemy. Its attack event enables the attack collider and immediately runs
 * DeadEffect, which marks it dead, plays the explosion sound and effect, notifies listeners and
 * EnemyMgr, and spawns a fragment at its horizontal position. Dead only marks it dead and plays
 * the death animation when health is gone; DeadEvent also triggers DeadEffect.
 */
using UnityEngine;

public class NpcExplosion : NpcCharacter {
	public NpcAttackController npcAttackController;
	public GameObject fragment;

	public string explosionSound;

	protected override void Start () {
		base.Start();
		npcAttackController.hitCollider.onHit = this.OnHit;
	}

	void DeadEffect() {
		isDead = true;

		Projector projector = GetComponentInChildren <Projector> ();
		projector.enabled = false;

		audioSource.PlayOneShot( ResourceMgr.GetSound(explosionSound) );

		characterParts.RendererDisable ();
		var effect = CustomMathf.Instantiate<CharacterDeadEffect>( deadEffect, transform );
		effect.Play ( characterParts.GetMaterial() );
		if (DeadCallback != null) {
			DeadCallback.Invoke( this );
		}
		EnemyMgr.EnemyDead ( this);

		var boomer = CustomMathf.Instantiate<EffectBoomerExplosion> ( fragment );
		// Only x and z are copied, so the fragment keeps the prefab's own height.
		var pos = boomer.transform.position;
		pos.x = transform.position.x;
		pos.z = transform.position.z;
		boomer.transform.position = pos;
		boomer.SetEffect ( 1 );
	}

	protected override void AttackStart () {
		// Once dead, later attack events do nothing, so the attack path cannot explode twice.
		if ( isDead ) { return; }

		base.AttackStart ();
		
		npcAttackController.Attack ();
		DeadEffect();
	}

	public override void DeadEvent (int eventType) {
		DeadEffect();
	}

	public override void Dead() {
		isDead = true;
		if ( Health <= 0 ) { 
			npcAnimator.Dead();
		}
	}
}
