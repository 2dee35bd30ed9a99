using UnityEngine;

/// <summary>
/// Runs for a number of seconds from the moment it is made; it is true while running, and false
/// once finished or when null.
/// </summary>
public class Timer
{
    private float start;
    private float duration;

    public Timer(float duration)
    {
        this.start = Time.time;
        this.duration = duration;
    }

    /// <summary>
    /// The part of the time passed, 0 to 1.
    /// </summary>
    public float progress
    {
        get
        {
            return Mathf.Clamp01((Time.time - this.start) / this.duration);
        }
    }

    public static implicit operator bool(Timer timer)
    {
        return timer != null && Time.time < timer.start + timer.duration;
    }
}
