/*
 * Melee enemy that routes its attack controller's hits to OnHit, and opens and closes the attack
 * collider on the AttackRight start and stop events.
 */
using UnityEngine;

public class NpcShortrange : NpcCharacter {
	public NpcAttackController npcAttackController;

	public BoxCollider shild;

	protected override void Start () {
		base.Start();
		npcAttackController.hitCollider.onHit = this.OnHit;
	}

	protected override void AttackStart () {
		base.AttackStart ();
		npcAttackController.Attack ();
	}

	protected override void AttackStop () {
		npcAttackController.Stop ();
	}

	public override void Dead() {
		// シールドがあれば開放
		if ( shild != null ) {
			shild.enabled = false;
		}

		base.Dead();

		// Disabling after base.Dead means any later Attack or Stop call from the controller is
		// ignored.
		npcAttackController.ColliderDisable();
	}
}
