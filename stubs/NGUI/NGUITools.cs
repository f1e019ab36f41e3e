// Stand-in for NGUI's NGUITools: the shared UI sound volume, SetActive and PlaySound.
using UnityEngine;

public static class NGUITools
{
    /// <summary>
    /// Kept in the prefs under "Sound" as NGUI keeps it, so a muted volume lasts to the next run.
    /// </summary>
    public static float soundVolume
    {
        get { return PlayerPrefs.GetFloat("Sound", 1f); }
        set { PlayerPrefs.SetFloat("Sound", value); }
    }

    public static void SetActive(GameObject go, bool state)
    {
        go.SetActive(state);
    }

    /// <summary>
    /// Plays the clip once on the UI camera's AudioSource at soundVolume; silent when muted or
    /// when the scene has no UI camera.
    /// </summary>
    public static void PlaySound(AudioClip clip)
    {
        if (clip == null || UICamera.eventHandler == null || soundVolume <= 0.01f)
        {
            return;
        }

        AudioSource source = UICamera.eventHandler.GetComponent<AudioSource>();
        if (source == null)
        {
            source = UICamera.eventHandler.gameObject.AddComponent<AudioSource>();
        }
        source.volume = soundVolume;
        source.PlayOneShot(clip);
    }
}
