using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// The in-game HUD (kills, wave, health), the popup stack, and the stage start: the countdown
/// runs first and the first wave starts when it releases input.
/// </summary>
public class IngameUIMgr : SingletonMonoBehaviour<IngameUIMgr>
{
    public UILabel lbEnemyKill;
    public UILabel lbWave;
    public UILabel lbHealth;
    public ContinueGameCount continueGameCount;

    /// <summary>
    /// Open popups, the top one last opened.
    /// </summary>
    public Stack<LobbyMono> popupMono = new Stack<LobbyMono>();

    IEnumerator Start()
    {
        continueGameCount.Show(3);

        while (!continueGameCount.isStart)
        {
            yield return null;
        }

        SingletonMonoBehaviour<EnemyMgr>.Instance.GameStart();
    }

    void Update()
    {
        // SetHealth is only called on a refill, so the label follows the player every frame.
        PlayerCharacter player = SingletonMonoBehaviour<PlayerMgr>.Instance.playerCharacter;
        if (player != null)
        {
            SetHealth(player.Health);
        }
    }

    public static void EnemyKill(int count)
    {
        Instance.lbEnemyKill.text = count.ToString();
    }

    public static void Weave(int wave)
    {
        Instance.lbWave.text = wave.ToString();
    }

    public static void SetHealth(int health)
    {
        Instance.lbHealth.text = health.ToString();
    }
}
