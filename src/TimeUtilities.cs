/*
 * Runs an action once after a delay using a DOTween sequence.
 */
using DG.Tweening;
using System;

public class TimeUtilities
{
    public static void RunAfter(float delay, Action action)
    {
        DOTween.Sequence().AppendInterval(delay).AppendCallback(() =>
        {
            action();
        });
    }
}
