/*
 * Drives the in-game options panel over the sound flags in GameDataMgr.optionData. Start loads the
 * tables, fills the localized and ON/OFF labels and starts the background music if it is enabled.
 * When effects are off, it applies the NGUI sound volume to the effect sources, then hides the
 * panel. The click handlers flip a flag and apply it at once, and ClickExit hides the panel and
 * asks ingameMgr for the result screen.
 */
using UnityEngine;


public class IngameOption : MonoBehaviour
{

    public IngameMgr ingameMgr;

    public UILabel lbEffectSountBt;
    public UILabel lbEffectBackgroundBt;
    public UILabel lbEffectSound;
    public UILabel lbEffectBackground;
    public UILabel lbContinue;
    public UILabel lbExit;
    public AudioSource backgroundSound;

    private float currentTimeScale;

    void Start()
    {
        // Loads the tables if needed before the labels below read them.
        TableMgr.Instance.LoadTable();
        lbEffectSound.text = TableMgr.LocalizeString("TNpg");
        lbEffectBackground.text = TableMgr.LocalizeString("LjTH");
        lbContinue.text = TableMgr.LocalizeString("tEh7");
        lbExit.text = TableMgr.LocalizeString("kIKj");
        lbEffectSountBt.text = GameDataMgr.optionData.effectSound? "ON": "OFF";
        lbEffectBackgroundBt.text = GameDataMgr.optionData.backgroundSound ? "ON" : "OFF";
        if (GameDataMgr.optionData.backgroundSound)
        {
            backgroundSound.Play();
        }
        if (!GameDataMgr.optionData.effectSound)
        {
            AudioSource[] audioSource = FindObjectsOfType(typeof(AudioSource)) as AudioSource[];
            for( int i = 0; i < audioSource.Length; i++)
            {
                if(audioSource[i].name == "UI Ingame")
                {
                    continue;
                }
                audioSource[i].volume = NGUITools.soundVolume;
            }
        }
        // Start runs on the first activation, so the panel sets itself up and then stays hidden
        // until it is shown.
        gameObject.SetActive(false);
    }
    /// <summary>
    /// Also runs for the self-deactivation in Start and for ClickExit, so the banner is hidden each
    /// time the panel closes.
    /// </summary>
    private void OnDisable()
    {
        SingletonMonoBehaviour<CubeZWarNative>.Instance.HideBanner();
    }
    public void ClickEffectSound()
    {
        GameDataMgr.optionData.effectSound = !GameDataMgr.optionData.effectSound;
        if (GameDataMgr.optionData.effectSound)
        {
            lbEffectSountBt.text = "ON";
            NGUITools.soundVolume = 1f;
        }
        else
        {
            lbEffectSountBt.text = "OFF";
            NGUITools.soundVolume = 0f;
        }

        // FindObjectsOfType only returns active objects, so sources that are inactive now keep
        // their old volume; the one named "UI Ingame" is skipped either way.
        AudioSource[] audioSource = FindObjectsOfType(typeof(AudioSource)) as AudioSource[];
        for (int i = 0; i < audioSource.Length; i++)
        {
            if (audioSource[i].name == "UI Ingame")
            {
                continue;
            }
            audioSource[i].volume = NGUITools.soundVolume;
        }

    }
    public void ClickEffectBackground()
    {
        GameDataMgr.optionData.backgroundSound = !GameDataMgr.optionData.backgroundSound;
        lbEffectBackgroundBt.text = GameDataMgr.optionData.backgroundSound ? "ON" : "OFF";
        if (GameDataMgr.optionData.backgroundSound)
        {
            backgroundSound.Play();
        }else
        {
            backgroundSound.Pause();
        }
    }
    public void ClickExit()
    {
        gameObject.SetActive(false);
        ingameMgr.ShowResult();
    }
}
