using UnityEngine;

public class AlternativeCharacter : PlayerCharacter {
	public enum SkillValue {
		Deamage,
	}

	private PlayerCharacter targetPlayerCharacter;
	PlayerSkill playerSkill;

	new public int Health
	{
		get
		{
			return targetPlayerCharacter.Health;
		}
		set
		{
			targetPlayerCharacter.Health = value;
		}
	}

	new public float Overheat
	{
		get
		{
			return targetPlayerCharacter.Overheat;
		}
		protected set
		{
			targetPlayerCharacter.Overheat = value;
		}
	}
	
	public void SetTargetPlayerCharacter ( PlayerCharacter target ) {
		targetPlayerCharacter = target;

		playerParts.EquipWeaponRight ( GetComponentInChildren <Weapon>() );

		playerSkill = gameObject.GetComponent <PlayerSkill>();


		playerParts.WeaponRight.damage = playerSkill.ability.GetValue ( (int)SkillValue.Deamage, 0 );

	}

	public override void Hit( int damage, bool isCritical, bool isAnim ) {
		UICaracterMessage.PlayerHit( transform.position + characterCollider.center, damage );
		
		targetPlayerCharacter.Health -= damage;
		playerParts.HitEffect ();

		// While the joystick attack flag is set, the hit reaction animation is skipped, but the
		// damage and hit effect have already been applied.
		if ( JoystickController.Instance.isAttack ) {
			return;
		}

		if ( (currentDebuffs & Debuff.Stun) == 0 && !isUncontroll && isAnim ) {
			playerAnimator.Hit();
		}
	}
}
