/*
 * Each frame, labels the son offer as doubling, or as a flat addition above 10^12 sons.
 */
using UnityEngine;

public class ChargeItemInfo : MonoBehaviour {
	public UILabel func;


	void Update() {

        if (Factory.Total <= 1000000000000)
        {
            func.text = "儿孙数量翻倍";
        }
        else
        {
            func.text = "儿孙增加1万亿";
        }
	}
}
