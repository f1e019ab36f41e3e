/*
 * NPC animator wrapper: Attack fires the attack trigger, Move sets the blend value that the AI
 * eases each frame, and Update feeds move speed scaled by moveSlow while the character is alive.
 */
using UnityEngine;

public class NpcAnimator : CharacterAnimator {
	private bool moveCheck;

	// animator
	public void Attack () {
		animator.SetTrigger(hashIds.Attack);
	}

	protected override void Update () {
		base.Update();

		if (!character.isDead) {
			animator.SetFloat(hashIds.MoveSpeed, moveSpeed * character.moveSlow);
		}
	}

	#region MoveMode
	
	public void Move ( float vel ) {
		if (character == null) { return; }

		animator.SetFloat (hashIds.Move, vel);
	}
	
	#endregion
}
