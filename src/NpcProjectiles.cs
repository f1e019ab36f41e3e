/*
 * Lobbing enemy. Each attack launches a parabolic projectile from the shoot point to the target's
 * current position, and the landing point spawns a fragment whose ground effect carries this NPC's
 * damage. Dying spawns one at its own position with y fixed at 0.1.
 */
using UnityEngine;

public class NpcProjectiles : NpcRanged {
	public GameObject fragment;
	public GameObject projectile;

	protected override void AttackStart () {
		base.AttackStart ();

		var parabola = CustomMathf.Instantiate <ProjectileParabolaController> ( projectile );
		parabola.startPoint = shootPoint.position;
		parabola.endPoint = npcAI.targetCharacter.transform.position;
		parabola.onFinish = this.ProjectileFinish;
	}

	void ProjectileFinish ( Vector3 pos ) {
		var obj = Instantiate( fragment, pos, Quaternion.identity );
		var fire = obj.GetComponent<EffectAciderGround>();
		fire.SetEffect ( 0.5f, damage );
	}

	public override void Dead () {
		base.Dead ();

		var pos = transform.position;
		pos.x = transform.position.x;
		pos.y = 0.1f;
		pos.z = transform.position.z;

		ProjectileFinish ( pos );
	}
}
