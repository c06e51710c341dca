/*
 * Shortens numeric strings for display by dividing by 1000 until the value is below 1000, then
 * appending the suffix at the index equal to the number of divisions. The three variants differ in
 * how they round and how many decimals they show. Two more helpers turn a second count into clock
 * text. The methods share no state, and each parses its input with double.Parse, which throws on
 * text that is not a number.
 */
using UnityEngine;
using System;

public class ExchangeNumber
{
    /// <summary>
    /// 顯示數字轉換
    /// </summary>
    /// <param name="coinNum"></param>
    /// <returns></returns>
    public static string GetCoinNum(string coinNum)
    {
        //金幣轉換
        double tDoubleCoin = double.Parse(coinNum);
        // The suffix index equals the number of divisions by 1000, so inputs must stay below
        // 1000^12 to keep tCount inside this twelve-entry table.
        string[] tString = { "", "K", "M", "T", "AA", "BB", "CC", "DD", "EE", "FF", "HH", "GG" };

        double tStander = 1000;
        int tCount = 0;
        //數字轉換
        if (tDoubleCoin < tStander)
            return tDoubleCoin.ToString();
        else
        {
            // The loop tests the value rounded to one decimal, so a value that would print as 1000
            // moves up a unit. For example, 999999.96 becomes 999.99996, which rounds to 1000.0,
            // so it is divided again and prints "1.000M" rather than "1000.0K".
            while (Math.Round(tDoubleCoin, 1) >= tStander)
            {
                tDoubleCoin /= tStander;
                tCount++;
            }
            // The number of decimals drops as the integer part grows, which keeps about four
            // significant digits: 1234 gives "1.234K", 12345 gives "12.35K" and 123456 gives
            // "123.5K".
            if (Math.Round(tDoubleCoin, 3) < 10)
            {
                return tDoubleCoin.ToString("0.000") + tString[tCount];
            }
            else if (Math.Round(tDoubleCoin, 2) < 100)
            {
                return tDoubleCoin.ToString("0.00") + tString[tCount];
            }
            else
            {
                return tDoubleCoin.ToString("0.0") + tString[tCount];
            }
        }
    }

    /// <summary>
    /// 顯示小數定兩位數
    /// </summary>
    /// <param name="coinNum"></param>
    /// <returns></returns>
    public static string GetCoinNum_RestThreeNum(string coinNum)
    {
        //金幣轉換
        double tDoubleCoin = double.Parse(coinNum);
        string[] tString = { "", "K", "M", "T", "AA", "BB", "CC", "DD", "EE", "FF", "HH", "GG" };

        double tStander = 1000;
        int tCount = 0;
        //數字轉換
        if (tDoubleCoin < tStander)
            return tDoubleCoin.ToString();
        else
        {
            // This loop rounds to a whole number. So 999600 becomes 999.6, which rounds to 1000
            // and is divided again to 0.9996, printing "1.00M".
            while (Math.Round(tDoubleCoin) >= tStander)
            {
                tDoubleCoin /= tStander;
                tCount++;
            }
            if (Math.Round(tDoubleCoin, 2) < 10)
            {
                return tDoubleCoin.ToString("0.00") + tString[tCount];
            }
            else if (Math.Round(tDoubleCoin, 1) < 100)
            {
                return tDoubleCoin.ToString("0.0") + tString[tCount];
            }
            else
            {
                // The "000" format pads to three integer digits and drops decimals, so 123456
                // becomes 123.456 and prints "123K".
                return tDoubleCoin.ToString("000") + tString[tCount];
            }
        }
    }

    /// <summary>
    /// 顯示大於1000的數
    /// </summary>
    /// <param name="coinNum"></param>
    /// <returns></returns>
    public static string GetCoinNum_RestOneSmallNum(string coinNum)
    {
        //金幣轉換
        double tDoubleCoin = double.Parse(coinNum);
        string[] tString = { "", "K", "M", "T", "AA", "BB", "CC", "DD", "EE", "FF", "HH", "GG" };

        double tStander = 1000;
        int tCount = 0;
        //數字轉換
        if (tDoubleCoin < tStander)
            return tDoubleCoin.ToString();
        else
        {
            // This variant compares the raw value without rounding.
            while (tDoubleCoin >= tStander)
            {
                tDoubleCoin /= tStander;
                tCount++;
            }
            // Truncating through decimal means the shown digit never rounds up: 1999 becomes 1.999
            // and shows "1.9K", not "2.0K".
            return (Math.Truncate((decimal)tDoubleCoin * 10) / 10.0m).ToString("0.0") + tString[tCount];
        }
    }



    public static string ChangeTimeFormat(int seconds)
    {
        // For example, 3725 splits into 1, 2 and 5 and gives "01:02:05". Hours do not wrap at 24,
        // so the hour field simply grows past two digits.
        int tHour = seconds / 3600;
        int tMinute = (seconds % 3600) / 60;
        int tSecond = (seconds % 3600) % 60;

        return tHour.ToString("00") + ":" + tMinute.ToString("00") + ":" + tSecond.ToString("00");
    }

    public static string ChangeTimeFormatInMinute(int seconds)
    {
        // Minutes are not capped at 60, so 3725 gives "62:05".
        int tMinute = seconds / 60;
        int tSecond = (seconds) % 60;

        return tMinute.ToString("00") + ":" + tSecond.ToString("00");
    }
}
