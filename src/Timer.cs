using UnityEngine;

/// <summary>
/// Interval on the scaled game time: timeup is true when it was never started, or when time has
/// passed since Start.
/// </summary>
public class Timer
{
    private float time;
    private float startTime;
    private bool isStart;

    public Timer(float time, bool start)
    {
        this.time = time;
        if (start)
        {
            Start();
        }
    }

    public bool timeup
    {
        get { return !isStart || Time.time - startTime >= time; }
    }

    public void Start()
    {
        startTime = Time.time;
        isStart = true;
    }

    public void SetTimeUp()
    {
        isStart = false;
    }
}
