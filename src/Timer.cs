/*
 * Timer advanced by caller-supplied deltas: once Elapsed exceeds Duration it stops and raises
 * OnTrigger, and TriggerFromStart also raises it when started.
 */
using System;

public class Timer
{
    public event Action OnTrigger;

    public float Duration { get; set; }
    public float Elapsed { get; private set; }
    /// <summary>
    /// Fraction of the duration elapsed; 0.5 of 2 gives 0.25.
    /// </summary>
    public float ElapsedFactor { get { return Elapsed / Duration; } }
    public bool Active { get; private set; }
    public bool TriggerFromStart { get; set; }

    public Timer() : this(1)
    {
    }

    public Timer(float duration)
    {
        Duration = duration;
        Active = false;
    }

    public void Start()
    {
        Start(Duration);
    }

    public void Start(float duration)
    {
        Active = true;
        Elapsed = 0f;
        Duration = duration;

        if (TriggerFromStart && OnTrigger != null)
            OnTrigger();
    }

    public void Stop()
    {
        Active = false;
        Elapsed = 0f;
    }

    public void Update(float delta)
    {
        if (Active)
        {
            Elapsed += delta;

            // Strict comparison: duration 1 with 0.5 steps fires on the third update.
            if (Elapsed > Duration)
            {
                // Stopping before raising lets a handler call Start to run it again.
                Stop();
                if (OnTrigger != null)
                    OnTrigger();
            }
        }
    }
}
