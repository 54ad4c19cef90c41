/*
 * Turns a press, drag and release into a launch angle for its Ball; Initialize must supply the
 * ball before Update runs each frame.
 */
using UnityEngine;

[System.Serializable]
public class SlingshotControl
{
	[SerializeField]
	private float minDistance;

	private Ball ball;

	bool pulling;
	Vector2 initialPosition;

	public void Initialize(Ball ball)
	{
		this.ball = ball;
	}

	public void Reset()
	{
		pulling = false;
		initialPosition = Vector2.zero;
	}

	public void Update()
	{
		// A press starts a pull only when it begins below y = 2.
		if (!pulling && TouchUtilities.OnTap && TouchUtilities.TouchPosition.y < 2f)
		{
			pulling = true;
			initialPosition = TouchUtilities.TouchPosition;
		}
		else if (pulling && TouchUtilities.OnTapEnd)
		{
			var endPosition = TouchUtilities.TouchPosition;
			var distance = MathUtilities.GetDistance(endPosition, initialPosition);
			// Releases shorter than minDistance launch nothing, and Reset runs either way so the
			// next press starts a new pull.
			if (distance >= minDistance)
			{
				ball.Launch(MathUtilities.GetAngle(endPosition, initialPosition, AngleUnits.Radians));
			}
			Reset();
		}
	}
}
