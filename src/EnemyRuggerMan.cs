/*
 * Short-range NPC whose attack collider, on contact, tells its AI about the hit and knocks the
 * target back along this NPC's forward direction.
 */
using UnityEngine;

public class EnemyRuggerMan : NpcShortrange {
	protected override void Start () {
		base.Start();

		npcAttackController.hitCollider.onEnter = this.onBump;
	}

	private void onBump(Character target) {
		npcAI.Hit();

		if (!this.isDead && target != null)
		{
			target.Knockback(this.transform.forward, 0.3f, 2.0f);
		}
	}
}
