using UnityEngine;

/// <summary>
/// The player's stage level: experience from killed enemies levels the player up.
/// </summary>
public class PlayerAbilityMgr : SingletonMonoBehaviour<PlayerAbilityMgr>
{
    /// <summary>
    /// TableAbility row whose levelValue[n] is the experience level n needs to reach level n + 1.
    /// </summary>
    public const string expAbilityId = "PlayerExp";

    /// <summary>
    /// Level and experience are kept in ingameData.playerInfo; the experience a level-up uses is
    /// taken off. At the last level of the table the experience only adds up.
    /// </summary>
    public static void EnemyDead(NpcCharacter enemy)
    {
        GameDataMgr.IngamePlayerInfo playerInfo = GameDataMgr.ingameData.playerInfo;
        playerInfo.exp += enemy.experience;

        float[] needExps = TableMgr.GetAbilityValue(expAbilityId).levelValue;
        while (playerInfo.level < needExps.Length && playerInfo.exp >= needExps[playerInfo.level])
        {
            playerInfo.exp -= (int)needExps[playerInfo.level];
            playerInfo.level++;

            SingletonMonoBehaviour<PlayerMgr>.Instance.playerCharacter.LevelUp();
        }
    }

    /// <summary>
    /// Nothing to copy: EnemyDead writes level and exp into ingameData.playerInfo as they change.
    /// </summary>
    public void SaveData(bool isPause)
    {
    }
}
