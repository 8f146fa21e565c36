/*
 * Updates the share button's labels every frame: a countdown to three hours after WeiXin.dt, then
 * the share prompt, plus a reward text chosen by whether anything has been shared.
 */
using UnityEngine;

public class ShareInfo : MonoBehaviour {

    public UILabel func;
    public UILabel desc;
	
	// Update is called once per frame
	void Update () {
        if (System.DateTime.Now.Subtract(WeiXin.dt).TotalSeconds >= 3600 * 3)
        {
            desc.text = "分享微信";
        }
        else
        {
            var count = 3600 * 3 - (int)System.DateTime.Now.Subtract(WeiXin.dt).TotalSeconds;
            // count is the remaining seconds, shown as H:MM:SS. For example, 3725 s elapsed leaves
            // 7075, which shows as 1:57:55.
            desc.text = string.Format("{0}:{1:00}:{2:00}", count / 3600, count % 3600 / 60, count % 60);
        }

        if (Factory.ShareCount == 0 && func.text!="奖励子孙*5000")
        {
            func.text = "奖励子孙*5000";
        }
        else if (Factory.ShareCount > 0 && func.text != "奖励金币*20")
        {
            func.text = "奖励金币*20";
        }
	}
}
