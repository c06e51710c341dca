/*
 * Shortens large counts for display, using a suffix for each power of 1000.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public static class Utility
{
    public static string[] units = new string[] { "", "K", "M", "T", "AA", "BB", "CC", "DD", "EE", "FF", "HH", "GG" };
    public static string GetNumString(int num)  //转换大数字缩微
    {
        double doubleNum = num;
        int unit = 1000;
        int i = 0;
        // Values under 1000, negatives included, are returned unscaled.
        if (doubleNum < unit)
        {
            return string.Format(doubleNum.ToString());
        }
        // Divides by 1000 until the value is under 1000, counting the steps to pick the suffix.
        // For example, 1234567 takes two steps to reach 1.234567, and truncating to one decimal
        // gives "1.2M".
        do
        {
            doubleNum /= unit;
            i++;
        } while (doubleNum >= unit);
        return (Math.Truncate(((decimal)doubleNum*10)) / 10).ToString("0.0") + units[i];
    }
}
