// Stand-in for the native ad bridge of the mobile build: records the banner state instead of showing ads.
public class CubeZWarNative : SingletonMonoBehaviour<CubeZWarNative>
{
    public bool isBannerHidden { get; private set; }

    void Awake()
    {
        // The bridge lives for the whole run, like the native plugin behind it.
        DontDestroyOnLoad(gameObject);
    }

    public void HideBanner()
    {
        isBannerHidden = true;
    }
}
