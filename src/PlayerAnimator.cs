/*
 * Player animator wrapper that adds a looping run sound. Move starts or stops the sound with
 * movement and stores the input's magnitude. Update sets the pitch from move speed, moveSlow,
 * moveSoundOffset, that magnitude and timeScale, so the sound slows or goes silent along with the
 * animation, and it feeds move and attack speeds to the animator each frame.
 */
using UnityEngine;

public class PlayerAnimator : CharacterAnimator {
	public float moveSoundOffset = 0.9f;
	AudioSource moveAudio;
	float moveValue;
	float attackSpeed = 1;

	protected override void Awake () {
		base.Awake ();

		moveAudio = gameObject.AddComponent< AudioSource >();
		moveAudio.volume = NGUITools.soundVolume;
		moveAudio.clip = ResourceMgr.GetSound ("Player_Run");
		moveAudio.playOnAwake = false;
		moveAudio.loop = true;

	}

	protected override void Update () {
		base.Update();
		// For example, speed 1, moveSlow 1, offset 0.9, magnitude 1 and timeScale 1 give pitch
		// 0.9; pausing with timeScale 0 drops the pitch to 0.
		moveAudio.pitch = moveSpeed * character.moveSlow * moveSoundOffset * moveValue * Time.timeScale;

		animator.SetFloat (hashIds.MoveSpeed, moveSpeed * character.moveSlow);
		animator.SetFloat (hashIds.AttackSpeed, attackSpeed);
	}

	public void SetAnimatorController ( string name ) {
		animator.runtimeAnimatorController = ResourceMgr.GetAnimatorController (name);
	}

	#region MoveMode

	public void Move ( float val ) {
		if (!moveAudio.isPlaying && val != 0) { moveAudio.Play(); }
		else if ( moveAudio.isPlaying && val == 0 ) { moveAudio.Stop(); }

		// The animator receives only the sign of the input: 1, -1 or 0.
		animator.SetInteger (hashIds.Move, val!=0?(val > 0?1:-1 ):0 );

		moveValue = Mathf.Abs ( val );
	}

	#endregion

	#region AttackMode

	public void Attack ( bool isAttack ) {
		animator.SetBool (hashIds.Attack, isAttack);
	}

	public void Reload ( bool b ) {
		animator.SetBool (hashIds.Reload, b);
	}

	public void AttackSpeed ( float speed ) {
		attackSpeed = speed;
	}

	#endregion

	#region CharacterMode

	public void Revival () {
		animator.SetTrigger ( hashIds.Revival );
	}

	#endregion
}
