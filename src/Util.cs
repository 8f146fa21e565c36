/*
 * Formats counts with the short Chinese units for 10^4, 10^8 and 10^12 and up to two decimals, so
 * 123456 gives 12.35万; the long overload prints negatives in full.
 */
using UnityEngine;

public class Util
{
    public static string StrNumber(long n)
    {
        return n < 0 ? n.ToString() : StrNumber((ulong)n);
    }

    // 短格式：万、亿、万亿
    public static string StrNumber(ulong n)
    {
        if (n >= 1000000000000) return (n / 1e12).ToString("0.##") + "万亿";
        if (n >= 100000000) return (n / 1e8).ToString("0.##") + "亿";
        if (n >= 10000) return (n / 1e4).ToString("0.##") + "万";
        return n.ToString();
    }

    public static Texture2D ScreenShot()
    {
        return new Texture2D(Screen.width, Screen.height);
    }
}
