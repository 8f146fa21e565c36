/*
 * Single-instance purchase dialog. Show, ShowCoin and ShowCoin2 fill the icon and labels, store
 * the price, currency and callback, then activate the dialog. Pressing buy compares Factory's son
 * or coin total with the stored cost. If the player is short, it flashes the cost label, and on
 * the coin path it then opens CoinShop. Otherwise it runs the callback, logs the purchase and
 * calls Factory.InitLevelAdd.
 */
using UnityEngine;
using System.Collections;

public delegate void OnBuyCallback();
public enum CostType { Son, Coin, RMB }

public class BuyDialog : MonoBehaviour {
	/// <summary>
	/// Set in Awake, so the static Show methods do nothing until an instance has woken; Awake then
	/// hides it straight away.
	/// </summary>
	static BuyDialog instance;
	public UISprite iconSprite;
	public UILabel titleLabel;
	public UILabel costLabel;
	public UILabel totalLabel;
	public UILabel descLabel;
	public Button close;
	public Button buy;
	OnBuyCallback cb;

	long cost;
	CostType costType;

	void Awake() {
		instance = this;
		Hide();
		close.eClick += (target) => {
			Hide();
		};
		
		buy.eClick += (target) => {
			// The currency stored by the last Show call decides which total is checked.
			switch(costType) {
			case CostType.Son:
				CostBySon();
				break;
			case CostType.Coin:
				CostByCoin();
				break;
			}
		};
	}
	
	void CostBySon() {
		// Neither branch hides the dialog, so it stays open after a purchase or a failed one.
		if(Factory.Total < (ulong)cost) {
			Debug.Log(string.Format("{0} < {1}", Factory.Total, cost));
			StartCoroutine(ClueAni());
		} else {
			if(cb != null) {
				cb();
				DCItem.buy(instance.titleLabel.text, "道具", 1, 1, "儿孙");
				Factory.InitLevelAdd();
            }
        }
	}

	void CostByCoin() {
		if(Factory.TotalCoin < (ulong)cost) {
			Debug.Log(string.Format("{0} < {1}", Factory.TotalCoin, cost));
			StartCoroutine(ClueAni());
		} else {
			if(cb != null) {
				cb();
                DCItem.buy(instance.titleLabel.text, "道具", 1, 1, "金币");
                Factory.InitLevelAdd();
            }
        }
	}
	
	/// <summary>
	/// Waiting on tc.enabled works because the color tween disables itself when it finishes; the
	/// scale is then snapped back rather than reversed.
	/// </summary>
	IEnumerator ClueAni() {
		TweenColor tc = costLabel.GetComponent<TweenColor>();
		TweenScale ts = costLabel.GetComponent<TweenScale>();
		
		tc.PlayForward();
		ts.PlayForward();
		while(tc.enabled) yield return null;

		tc.PlayReverse();
		while(tc.enabled) yield return null;

		ts.ResetToBeginning();

		if(costType == CostType.Coin) CoinShop.Show();
	}
	
	public static void Hide() {
		if(instance != null) instance.gameObject.SetActive(false);
	}

	public static void Show(string iconName, string title, long cost, long total, string desc, OnBuyCallback cb) {
		if(instance == null) return;
		instance.iconSprite.spriteName = iconName;
		instance.iconSprite.MakePixelPerfect();
		instance.titleLabel.text = title;
		instance.costLabel.text = string.Format("需要派遣 {0} 个儿孙", Util.StrNumber(cost));
        // A negative total hides the count line. For skill icons k1–k6 the number is labelled as a
        // level, and otherwise as the current count.
        instance.totalLabel.gameObject.SetActive(total >= 0);
        if (iconName.Equals("k1") || iconName.Equals("k2") || iconName.Equals("k3") || iconName.Equals("k4") || iconName.Equals("k5") || iconName.Equals("k6") )
        {
            instance.totalLabel.text = string.Format("技能等级：{0}", Util.StrNumber(total));
        }
        else
        {
            instance.totalLabel.text = string.Format("当前共有：{0}", Util.StrNumber(total));
        }
		instance.descLabel.text = desc;
		instance.cb = cb;
		instance.costType = CostType.Son;
		instance.cost = cost;
		instance.gameObject.SetActive(true);
		// The button text is found by the child name "Label"; if that child is renamed, FindChild
		// returns null and this line throws.
		instance.buy.transform.FindChild("Label").GetComponent<UILabel>().text = "立即派遣!!!";
	}

	public static void ShowCoin(string iconName, string title, long cost, long total, string desc, OnBuyCallback cb) {
		if(instance == null) return;
		instance.iconSprite.spriteName = iconName;
		instance.iconSprite.MakePixelPerfect();
		instance.titleLabel.text = title;
				instance.costLabel.text = string.Format("需要消耗 {0} 金币", Util.StrNumber(cost));

        if (total < 0)
        {
            instance.totalLabel.gameObject.SetActive(false);
        }
        else
        {
            instance.totalLabel.gameObject.SetActive(true);
            if (iconName.Equals("k1") || iconName.Equals("k2") || iconName.Equals("k3") || iconName.Equals("k4") || iconName.Equals("k5") || iconName.Equals("k6") )
            {
                instance.totalLabel.text = string.Format("技能等级：{0}", Util.StrNumber(total));
            }
            else
            {
                instance.totalLabel.text = string.Format("当前共有：{0}", Util.StrNumber(total));
            }
        }
		instance.descLabel.text = desc;
		instance.cb = cb;
		instance.costType = CostType.Coin;
		instance.cost = cost;
		instance.gameObject.SetActive(true);
		instance.buy.transform.FindChild("Label").GetComponent<UILabel>().text = "立即购买!!!";
	}
	
	/// <summary>
	/// Same as ShowCoin, except that the total line is always hidden.
	/// </summary>
	public static void ShowCoin2(string iconName, string title, long cost, string desc, OnBuyCallback cb) {
		if(instance == null) return;
		instance.iconSprite.spriteName = iconName;
		instance.iconSprite.MakePixelPerfect();
		instance.totalLabel.gameObject.SetActive(false);
		instance.titleLabel.text = title;
		instance.costLabel.text = string.Format("需要消耗 {0} 金币", Util.StrNumber(cost));
		instance.descLabel.text = desc;
		instance.cb = cb;
		instance.costType = CostType.Coin;
		instance.cost = cost;
		instance.gameObject.SetActive(true);
		instance.buy.transform.FindChild("Label").GetComponent<UILabel>().text = "立即购买!!!";
	}
}
