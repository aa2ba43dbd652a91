/*
 * Small shared helpers: starting NGUI position or scale tweens with ease-in-out, a cubic Bezier
 * point, the next time a weekday comes round, an MD5 hex digest and rounding half away from zero.
 */
using System;
using System.Security.Cryptography;
using System.Text;
using UnityEngine;

public static class AVUtility
{
    public static TweenPosition TweenPositionEaseInOut(GameObject go, float seconds, Vector3 localPosition)
    {
        TweenPosition tween = TweenPosition.Begin(go, seconds, localPosition);
        tween.method = UITweener.Method.EaseInOut;
        return tween;
    }

    public static TweenScale TweenScaleEaseInOut(GameObject go, float seconds, Vector3 localScale)
    {
        TweenScale tween = TweenScale.Begin(go, seconds, localScale);
        tween.method = UITweener.Method.EaseInOut;
        return tween;
    }

    // Cubic Bezier through four control points.
    public static Vector3 Bezier(Vector3[] points, float t)
    {
        float u = 1f - t;
        // Bernstein weights that always sum to 1; at t = 0.5 they are 0.125, 0.375, 0.375 and
        // 0.125, so the result is pulled towards the two middle points.
        return points[0] * (u * u * u) + points[1] * (3f * u * u * t) + points[2] * (3f * u * t * t) + points[3] * (t * t * t);
    }

    // The first moment after 'from' that falls on that day of the week at that time of day.
    public static DateTime GetNextOccurringDay(DateTime from, DayOfWeek day, TimeSpan timeOfDay)
    {
        DateTime next = from.Date + timeOfDay;
        // With from a Monday at 10:00, day Monday and timeOfDay 9:00, that Monday's 9:00 is not
        // after from, so whole days are added until the next Monday at 9:00.
        while (next.DayOfWeek != day || next <= from)
        {
            next = next.AddDays(1);
        }
        return next;
    }

    public static string Md5Sum(string text)
    {
        // The MD5 of the text's UTF-8 bytes, written as 32 lowercase hex digits.
        byte[] hash = MD5.HashData(Encoding.UTF8.GetBytes(text));
        StringBuilder hex = new StringBuilder();
        foreach (byte b in hash)
        {
            hex.Append(b.ToString("x2"));
        }
        return hex.ToString();
    }

    public static int RoundFloatToInt(float value)
    {
        // Halves go away from zero, so 2.5 gives 3 and -2.5 gives -3, where Math.Round's default
        // would give 2 and -2.
        return (int)Math.Round(value, MidpointRounding.AwayFromZero);
    }
}
