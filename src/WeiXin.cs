using UnityEngine;

/// <summary>
/// Shares the score on WeChat; a share rewards once every three hours after dt: 5000 sons the first
/// time, then 20 coins.
/// </summary>
public class WeiXin
{
    public static System.DateTime dt = System.DateTime.MinValue;

    public static void Show(Texture2D image, long total)
    {
        WXShare.Share(image, string.Format("我已经有{0}个儿孙了，一起来移山吧！", Util.StrNumber(total)));
        if (System.DateTime.Now.Subtract(dt).TotalSeconds < 3600 * 3)
        {
            return;
        }
        if (Factory.ShareCount == 0)
        {
            Factory.HistoryCount += 5000;
        }
        else
        {
            Factory.Coin += 20;
        }
        Factory.ShareCount++;
        dt = System.DateTime.Now;
    }

    public static void Save()
    {
        PlayerPrefs.SetString("weixin_dt", dt.Ticks.ToString());
    }

    public static void Restore()
    {
        dt = new System.DateTime(long.Parse(PlayerPrefs.GetString("weixin_dt", "0")));
    }
}
