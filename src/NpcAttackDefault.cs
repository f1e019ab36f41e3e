/*
 * Default melee attack that starts with its Collider disabled, enables it on Attack and disables
 * it on Stop; after ColliderDisable both calls do nothing.
 */
using UnityEngine;

[RequireComponent (typeof(SingleHitCollider))]
public class NpcAttackDefault : NpcAttackController {
	new Collider collider;

	protected override void Awake () {
		base.Awake();

		collider = GetComponent<Collider>();
		collider.enabled = false;
	}

	public override void Attack () {
		if (!isDisable) {
			collider.enabled = true;
		}
	}

	public override void Stop () {
		if (!isDisable) {
			collider.enabled = false;
		}
	}
}
