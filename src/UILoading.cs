using UnityEngine;

/// <summary>
/// The loading overlay, and the timing of a load (sent to the log).
/// </summary>
public class UILoading : MonoBehaviour
{
    static UILoading instance;

    static string timingCategory;
    static string timingName;
    static System.Diagnostics.Stopwatch timing;

    /// <summary>
    /// Made on first use and kept across scene loads, like a loading screen over them.
    /// </summary>
    public static void Show()
    {
        if (instance == null)
        {
            GameObject go = new GameObject("UILoading");
            DontDestroyOnLoad(go);
            go.AddComponent<UILabel>().text = "Loading";
            instance = go.AddComponent<UILoading>();
        }

        instance.gameObject.SetActive(true);
    }

    public static void Hide()
    {
        if (instance != null)
        {
            instance.gameObject.SetActive(false);
        }
    }

    public static void StartTiming(string category, string name)
    {
        timingCategory = category;
        timingName = name;
        timing = System.Diagnostics.Stopwatch.StartNew();
    }

    /// <summary>
    /// Logs the time since StartTiming; nothing when no timing was started.
    /// </summary>
    public static void EndTiming()
    {
        if (timing == null)
        {
            return;
        }

        Debug.Log(CustomMathf.StringFormat("Timing {0} {1}: {2} ms", timingCategory, timingName, timing.ElapsedMilliseconds));
        timing = null;
    }
}
