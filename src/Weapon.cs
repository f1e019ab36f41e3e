using UnityEngine;

/// <summary>
/// A held weapon. This plain kind is the "squirt": its trigger collider (with a SingleHitCollider)
/// is open while attacking and hits each enemy in it once per opening.
/// </summary>
public class Weapon : MonoBehaviour
{
    /// <summary>
    /// The weapon info's public stats; the order of GunValue must match the info's PublicAbility
    /// ids.
    /// </summary>
    public class Ability : ObjectAbility
    {
        public enum GunValue
        {
            Overheat = 0,
            Damage = 1,
            CriticalProbability = 2,
            CriticalValue = 3,
            Penetration = 4,
            AttackSpeed = 5,
            Cooling = 6,
        }

        public Ability(WeaponInfo info) : base(info)
        {   }

        /// <summary>
        /// The table entry of this stat at its current level, truncated to int.
        /// </summary>
        public int GetValue(GunValue value)
        {
            return (int)publicAbilitys[(int)value][publicAbilityLevel[(int)value]];
        }
    }

    public int damage;
    public string[] hitTags = { "Enemy" };

    /// <summary>
    /// Null on a weapon that only got SetCharacter (the minigun form's); it then deals damage
    /// without criticals.
    /// </summary>
    public Ability ability { get; private set; }

    protected Character character;
    protected HitCollider hitCollider;
    private SingleHitCollider singleHitCollider;
    private Collider hitArea;

    public void SetProperty(WeaponInfo info, Character owner)
    {
        ability = new Ability(info);

        SetCharacter(owner);
        SetAbilityValue();
    }

    /// <summary>
    /// Closes the trigger until the first attack.
    /// </summary>
    public virtual void SetCharacter(Character owner)
    {
        character = owner;

        hitCollider = singleHitCollider = GetComponent<SingleHitCollider>();
        hitCollider.SetHitProperty(0, hitTags);
        hitCollider.onHit = OnHit;

        hitArea = GetComponent<Collider>();
        hitArea.enabled = false;
    }

    private void SetAbilityValue()
    {
        damage = ability.GetValue(Ability.GunValue.Damage);
        hitCollider.SetHitProperty(ability.GetValue(Ability.GunValue.Penetration), hitTags);
    }

    public void SetLevelUp(int abilityType, int index, int level)
    {
        ability.SetLevelUp(abilityType, index, level);

        if (abilityType == 2)
        {
            SetAbilityValue();
        }
    }

    public virtual void Attack()
    {
        singleHitCollider.ResetHitTargets();
        hitArea.enabled = true;
    }

    public virtual void Stop()
    {
        hitArea.enabled = false;
    }

    public virtual void Reload()
    {
    }

    /// <summary>
    /// Critical chance is a percent and the critical value a percent of the damage (150 = 1.5x).
    /// </summary>
    protected void OnHit(HitCollider hitCollider, Character target, int penetrationCount)
    {
        int hitDamage = damage;
        bool isCritical = false;
        if (ability != null)
        {
            isCritical = CustomMathf.CriticalDamage(ref hitDamage,
                                                    ability.GetValue(Ability.GunValue.CriticalProbability),
                                                    ability.GetValue(Ability.GunValue.CriticalValue) * 0.01f);
        }

        target.Hit(hitDamage, HitType.Normal, isCritical);
    }
}
