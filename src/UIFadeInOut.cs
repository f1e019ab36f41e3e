using UnityEngine;
using System.Collections;

/// <summary>
/// A screen cover that fades in, sends a message to its target, waits, and fades back out.
/// </summary>
public class UIFadeInOut : MonoBehaviour
{
    public UISprite spFade;

    /// <summary>
    /// Fades the cover in over fadeTime, calls target.SendMessage(method), waits waitTime, then
    /// fades it out over fadeTime when fadeOut is set (else removes it at once). Real time, so a
    /// paused game still fades.
    /// </summary>
    public static void FadeIn(GameObject target, string method, float fadeTime, float waitTime, bool fadeOut)
    {
        GameObject go = new GameObject("UIFadeInOut");
        // Kept through a scene load the message may start, so the new scene fades back in.
        DontDestroyOnLoad(go);

        UIFadeInOut fade = go.AddComponent<UIFadeInOut>();
        fade.spFade = go.AddComponent<UISprite>();
        fade.spFade.alpha = 0f;
        fade.StartCoroutine(fade.Process(target, method, fadeTime, waitTime, fadeOut));
    }

    IEnumerator Process(GameObject target, string method, float fadeTime, float waitTime, bool fadeOut)
    {
        float time = 0f;
        while (time < fadeTime)
        {
            time += RealTime.deltaTime;
            spFade.alpha = Mathf.Lerp(0f, 1f, time / fadeTime);
            yield return null;
        }
        spFade.alpha = 1f;

        target.SendMessage(method);

        time = 0f;
        while (time < waitTime)
        {
            time += RealTime.deltaTime;
            yield return null;
        }

        if (fadeOut)
        {
            time = 0f;
            while (time < fadeTime)
            {
                time += RealTime.deltaTime;
                spFade.alpha = Mathf.Lerp(1f, 0f, time / fadeTime);
                yield return null;
            }
            spFade.alpha = 0f;
        }

        Destroy(gameObject);
    }
}
