/*
 * A frame-time accumulator: callers add Time.deltaTime with AddTime, test IsTimeUp and Reset to
 * zero; the active flag is only stored, and callers check it before adding time.
 */
using UnityEngine;

public class TimedTask2
{
    float duration;
    float timeSum;

    bool active = true;

    public TimedTask2(bool _active, float _duration)
    {
        active = _active;
        duration = _duration;
    }

    public void AddTime()
    {
        timeSum += Time.deltaTime;
    }

    public bool IsTimeUp()
    {
        // Due once accumulated time reaches duration, including a duration of 0.
        if (timeSum >= duration)
        {
            return true;
        }
        else
            return false;
    }

    public void Reset()
    {
        timeSum = 0.0f;
    }

    public void SetDuration(float _duration)
    {
        duration = _duration;
    }

    public float GetDuration()
    {
        return duration;
    }

    public float GetTime()
    {
        return timeSum;
    }

    public void SetActive(bool _active)
    {
        active = _active;
    }

    public bool GetActive()
    {
        return active;
    }
}
