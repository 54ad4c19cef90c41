/*
 * Turns a quick swipe that starts on the ball into a launch. A tap within 4 world units of the
 * ball starts a pull, and releasing ends it; the ball launches only if the swipe was long enough
 * and fast enough. Initialize must set the ball before Update runs.
 */
using System;
using UnityEngine;

[Serializable]
public class SwipeControl
{
    [SerializeField] private float minDistance;
    [SerializeField] private float maxTime;
    [SerializeField] private float minAngle;
    [SerializeField] private float maxAngle;

    private Ball ball;
    private bool pulling;
    private float swipeTime;
    private Vector2 initialPosition;

    public void Initialize(Ball ball)
    {
        this.ball = ball;
    }

    public void Reset()
    {
        pulling = false;
        swipeTime = 0;
    }

    private bool TouchingBall(Vector2 position)
    {
        // TouchPosition is in world space, so 4 is in world units.
        return MathUtilities.GetDistance(ball.transform.position, position) <= 4;
    }

    public void Update()
    {
        if (!pulling && TouchUtilities.OnTap && TouchingBall(TouchUtilities.TouchPosition))
        {
            pulling = true;
            initialPosition = TouchUtilities.TouchPosition;
        }
        else if (pulling)
        {
            // Time counts from the frame after the tap until release.
            swipeTime += Time.deltaTime;
            if (TouchUtilities.OnTapEnd)
            {
                Vector2 endPosition = TouchUtilities.TouchPosition;
                float distance = MathUtilities.GetDistance(endPosition, initialPosition);

                // Both limits are inclusive: with minDistance 1 and maxTime 0.5 a 1-unit swipe in
                // 0.5 s still launches.
                if (distance >= minDistance && swipeTime <= maxTime)
                {
                    // Degrees from start to end, where a straight upward swipe gives 90; the clamp
                    // to minAngle..maxAngle happens before converting to radians for Launch.
                    float angle = MathUtilities.GetAngle(initialPosition, endPosition, AngleUnits.Degrees);
                    ball.Launch(Mathf.Clamp(angle, minAngle, maxAngle) * Mathf.Deg2Rad);
                }
                // Runs on every release, launched or not, so the next tap can start a new pull.
                Reset();
            }
        }
    }
}
