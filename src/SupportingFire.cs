using UnityEngine;

/// <summary>
/// The called-in fire of the active skill: every living enemy near the player takes the skill's
/// damage at once.
/// </summary>
public static class SupportingFire
{
    public const float radius = 10f;

    public static void CreateSkill(int level)
    {
        PlayerMgr playerMgr = SingletonMonoBehaviour<PlayerMgr>.Instance;
        // The minigun form stands in for the hidden player while it is on.
        Character player = playerMgr.alternativeCharacter != null ? playerMgr.alternativeCharacter : playerMgr.playerCharacter;

        int damage = new ObjectAbility(PlayerSkill.GetSelectSkillInfo()).GetValue((int)AlternativeCharacter.SkillValue.Deamage, level);

        NpcCharacter[] enemys = EnemyMgr.AreaFindEnemys(player.transform.position, radius, false);
        for (int i = 0; i < enemys.Length; i++)
        {
            enemys[i].Hit(damage, HitType.Normal);
        }
    }
}
