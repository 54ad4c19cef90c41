/*
 * Float and integer range checks, 2D angle and distance, polar to Cartesian conversion and
 * wrapping of integers in a range.
 */
using UnityEngine;

public enum AngleUnits
{
    Radians,
    Degrees
}

public static class MathUtilities
{
    public static bool IsFar(float value, float target, float maxDistance)
    {
        // Strict comparison: a gap exactly equal to maxDistance is not far.
        return Mathf.Abs(value - target) > maxDistance;
    }

    // Inclusive.
    public static bool Between(float value, float min, float max)
    {
        return value >= min && value <= max;
    }

    /// <summary>
    /// Exact complement of the inclusive float Between.
    /// </summary>
    public static bool Outside(float value, float min, float max)
    {
        return value < min || value > max;
    }

    // Inclusive.
    public static bool Between(int value, int min, int max)
    {
        return value >= min && value <= max;
    }

    public static float GetAngle(Vector2 a, Vector2 b, AngleUnits unit)
    {
        // Components of the vector from a to b.
        float dx = b.x - a.x;
        float dy = b.y - a.y;

        // Just get the arc 
        float angle = Mathf.Atan2(dy, dx);
        // Atan2 gives the angle of the vector from a to b in the range -pi to pi; a (0,0) and b
        // (0,1) give pi/2, or 90 in degrees.
        return unit == AngleUnits.Degrees ? angle * Mathf.Rad2Deg : angle;
    }

    public static float GetDistance(Vector2 a, Vector2 b)
    {
        float dx = b.x - a.x;
        float dy = b.y - a.y;
        return Mathf.Sqrt(dx * dx + dy * dy);
    }

    public static Vector2 GetHypotenuseComponents(float hypotenuse, float angle)
    {
        // Angle must be in radians; hypotenuse 2 at angle 0 gives (2, 0).
        float cathetus1 = hypotenuse * Mathf.Cos(angle);
        float cathetus2 = hypotenuse * Mathf.Sin(angle);
        return new Vector2(cathetus1, cathetus2);
    }

    /// <summary>
    /// Subtracts lenght while value is above it, so a value equal to lenght stays; 7 with 3 goes 7,
    /// 4, 1.
    /// </summary>
    public static int Repeat(int value, int lenght)
    {
        while (value > lenght)
            value -= lenght;
        return value;
    }

    // Index in array = ( Index + 1 ) % Lenght
    public static int LoopAdvance(int value, int min, int max, int steps)
    {
        // Wraps value within min..max inclusive; range 0..4 has lenght 5, so 3 plus 4 steps
        // becomes 7 and returns 0 + (7 - 4 - 1) = 2.
        int abs_steps = Mathf.Abs(steps);
        int sign = steps < 0 ? -1 : 1;
        int lenght = max - min + 1;

        // If steps is great than lenght, remove complete cycles.
        if (abs_steps >= lenght)
            abs_steps %= lenght;

        // After the modulo steps 12 in a lenght-5 range reduce to 2, so at most one wrap is
        // needed.
        steps = abs_steps * sign;
        value += steps;

        // Go right.
        if (value > max)
            return min + (value - max - 1);

        // Go left.
        else if (value < min)
            return max - (min - value) + 1;

        // Left example: range 0..4, value 1 with steps -3 gives -2, which returns 4 - 2 + 1 = 3.
        return value;
    }
}
