using UnityEngine;

/// <summary>
/// The end of a run: shows it, records it in the ranking, and banks the gold picked up.
/// </summary>
public class IngameResult : MonoBehaviour
{
    public UILabel lbScore;
    public UILabel lbWave;
    public UILabel lbEnemyKill;
    public UILabel lbGold;

    public void ShowResult()
    {
        GameDataMgr.IngamePlayerInfo playerInfo = GameDataMgr.ingameData.playerInfo;
        GameDataMgr.IngameEnemyInfo enemyInfo = GameDataMgr.ingameData.enemyInfo;

        lbScore.text = playerInfo.score.ToString();
        lbWave.text = enemyInfo.waveCount.ToString();
        lbEnemyKill.text = enemyInfo.enemyCount.ToString();
        lbGold.text = playerInfo.gold.ToString();

        GameDataMgr.SetRanking();
        GameDataMgr.playerData.gold += playerInfo.gold;
    }

    /// <summary>
    /// The OK button: back to the lobby.
    /// </summary>
    public void ClickOk()
    {
        SingletonMonoBehaviour<IngameMgr>.Instance.ResetFadeIn();
    }
}
