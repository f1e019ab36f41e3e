// Stand-in for the Google Analytics V3 plugin: every call is recorded in a public list instead of sent.
using System.Collections.Generic;

public class GoogleAnalyticsV3
{
    private static GoogleAnalyticsV3 instance;

    /// <summary>
    /// One line a call, e.g. "Exception: text (fatal: False)".
    /// </summary>
    public readonly List<string> records = new List<string>();

    public static GoogleAnalyticsV3 getInstance()
    {
        if (instance == null)
        {
            instance = new GoogleAnalyticsV3();
        }
        return instance;
    }

    public void LogScreen(string title)
    {
        records.Add("Screen: " + title);
    }

    public void LogEvent(string eventCategory, string eventAction, string eventLabel, long value)
    {
        records.Add(string.Format("Event: {0}, {1}, {2}, {3}", eventCategory, eventAction, eventLabel, value));
    }

    public void LogException(string exceptionDescription, bool isFatal)
    {
        records.Add(string.Format("Exception: {0} (fatal: {1})", exceptionDescription, isFatal));
    }

    public void StopSession()
    {
        records.Add("StopSession");
    }
}
