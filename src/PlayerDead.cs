/*
 * Player_Dead waits resetTime seconds and then starts a fade that names "Lobby"; Lobby loads the
 * first scene.
 */
using UnityEngine;
using System.Collections;

public class PlayerDead : MonoBehaviour
{
    public float resetTime = 5;

    void Awake()
    {
    }

    void Player_Dead()
    {
        StartCoroutine(RestartGame());
    }

    IEnumerator RestartGame()
    {
        yield return new WaitForSeconds(resetTime);

        UIFadeInOut.FadeIn(gameObject, "Lobby", 0.5f, 0.5f, true);
    }

    void Lobby()
    {
        Application.LoadLevel(0);
    }
}
