/*
 * Whole-second timing helpers built on the system tick count: store GetCurTickCount_Second, then
 * pass it back later to get elapsed seconds, minutes or hours.
 */
using UnityEngine;

public class MyTimer
{
    public static int GetCurTickCount_Second()
    {
        // Masking with int.MaxValue clears the sign bit, so the result stays non-negative after
        // the tick count wraps.
        return (System.Environment.TickCount & int.MaxValue) / 1000;
    }

    public static int GetCurSpendTime_Second(int oldTime)
    {
        return ((System.Environment.TickCount & int.MaxValue) / 1000) - oldTime;
    }

    public static int GetCurSpendTime_Minute(int oldTime)
    {
        return (((System.Environment.TickCount & int.MaxValue) / 1000) - oldTime) / 60;
    }

    public static int GetCurSpendTime_Hour(int oldTime)
    {
        return (((System.Environment.TickCount & int.MaxValue) / 1000) - oldTime) / 3600;
    }
}
