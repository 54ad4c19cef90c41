/*
 * Countdown that polls a condition each update while active, deactivating when it returns true or
 * the time runs out.
 */
using System;

public class TimeFriendlyAction
{
    public float WaitTime { get; private set; }
    public float RemainingTime { get; private set; }
    public Func<bool> Action { get; private set; }
    public bool Active { get; private set; }

    public TimeFriendlyAction(float waitTime, Func<bool> action)
    {
        WaitTime      = waitTime;
        RemainingTime = 0f;
        Action        = action;
        Active        = false;
    }

    /// <summary>
    /// Start leaves a running countdown alone, while Reset always restarts it.
    /// </summary>
    public void Start()
    {
        if (!Active)
            Reset();
    }

    public void Reset()
    {
        RemainingTime = WaitTime;
        Active = true;
    }

    public void Cancel()
    {
        if (Active)
        {
            RemainingTime = 0;
            Active = false;
        }
    }

    public void Update(float deltaTime)
    {
        // If active...
        if (Active)
        {
            // Action is called on every active update, including the one where time runs out; wait
            // 1 with 0.4 steps cancels on the third update at -0.2.
            RemainingTime -= deltaTime;

            // If the preemption action is completed...
            // Or the time has expired canceling the action...
            if (Action() || RemainingTime <= 0f)
                Cancel();
        }
    }
}
