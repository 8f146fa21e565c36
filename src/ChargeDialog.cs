/*
 * Single-instance dialog for two offers chosen by sku string: doubling sons, paid here with 1200
 * coins, and ActivateLevel, which is passed to ChargeDelegate. Show fills the title and icon for
 * the sku, and Update rewrites the son description every frame. Submit either spends coins and
 * grants the reward directly, or starts a charge. OnFinishCharge, also subscribed to
 * ChargeDelegate's finish event, applies the reward for each sku.
 */
using UnityEngine;
using System.Collections;

public class ChargeDialog : MonoBehaviour {

	static ChargeDialog instance;

	public UILabel descLabel;
	public UILabel titleLable;
	public Button closeBtn;
	public Button submitBtn;
	public Button restoreBtn;
	public UISprite icon;
	public Button openBtn;

	string showType;

	void Awake() {
		instance = this;
		// Defaults to the son offer, so Update and a submit before any Show take that path.
		showType = ChargeSku.DuplicateSon;

		// Finished transactions for every sku arrive here; skus other than these two are only
		// logged.
		ChargeDelegate.onFinishPendingTransaction += OnFinishCharge;

		Hide();
		closeBtn.eClick += (target) => {
			Hide();
		};
		
		submitBtn.eClick += (target) => {
			if(OnCharge()) {
				Hide();
			}
		};

		openBtn.eClick += (target) => {
			Show(ChargeSku.DuplicateSon);
		};
	}

	void Update() {
		if(showType == ChargeSku.DuplicateSon) {
            // Above 10^12 sons the offer becomes a flat addition of 10^12 instead of doubling;
            // OnFinishCharge and ChargeItemInfo use the same threshold.
            if (Factory.Total <= 1000000000000)
            {
                descLabel.text = string.Format("当前有{0}个儿孙\n花费 {1} 可让当前儿孙翻倍", 
			                                       Util.StrNumber(Factory.Total), "1200金币");
            }
            else
            {
                descLabel.text = string.Format("当前有{0}个儿孙\n花费 {1} 可让当前儿孙增加1万亿", 
			                                       Util.StrNumber(Factory.Total), "1200金币");
            }
		}
	}

	public static void Hide() {
		if(instance != null) instance.gameObject.SetActive(false);
	}

	public static void Show(string type) {
		if(instance == null) return;
        instance.showType = type;

        if (type == ChargeSku.ActivateLevel)
        {
            // When Factory.IsLimit(1) is false, a message box appears instead and the dialog stays
            // hidden.
            if (Factory.IsLimit(1))
            {
                instance.titleLable.text = "激活9~10关建筑";
                instance.icon.spriteName = "20500";
                instance.descLabel.text = "花费6元开启9~10关建筑，并获得600金币";
                instance.submitBtn.transform.FindChild("Label").GetComponent<UILabel>().text = "立即氪金！";
            }
            else
            {
                MessageBox.Show(string.Empty, "提示", "您已经激活9~10关建筑！", string.Empty, null);
                return;
            }
        }
        else if (type == ChargeSku.DuplicateSon)
        {
            // The description for this sku is left to Update.
            instance.titleLable.text = "儿孙×2";
            instance.icon.spriteName = "60000";
            instance.submitBtn.transform.FindChild("Label").GetComponent<UILabel>().text = "立即购买！";
        }
        instance.gameObject.SetActive(true);
    }
	
	IEnumerator ClueAni(GameObject owner) {
		TweenColor tc = owner.GetComponent<TweenColor>();
		TweenScale ts = owner.GetComponent<TweenScale>();
		if(tc == null || ts == null) yield break;
		
		tc.PlayForward();
		ts.PlayForward();
		while(tc.enabled) yield return null;
		
		tc.PlayReverse();
		while(tc.enabled) yield return null;
		
		ts.ResetToBeginning();
	}

	bool OnCharge() {
		if (showType == ChargeSku.DuplicateSon)
		{
            if (Factory.TotalCoin < 1200)
            {
                StartCoroutine(ClueAni(descLabel.gameObject));
                return false;
			}
            // The spend is recorded by adding to HistoryCoinCost, and the reward is granted by
            // calling OnFinishCharge directly rather than through ChargeDelegate.
            Factory.HistoryCoinCost += 1200;
            StoreUI.Redraw();
            Operate.UpdateStoreFlag();
			OnFinishCharge (ChargeSku.DuplicateSon, 1);
			return true;
		}

		// Any other sku hides the dialog at once; its reward is applied when the finish event
		// calls OnFinishCharge.
		ChargeDelegate.Charge(showType, 1);
		return true;
	}
    
    void OnFinishCharge(string sku, int count) {
        Debug.Log("OnFinishCharge Sku = "+sku+", count = "+count);
        if (sku == ChargeSku.DuplicateSon)
        {
            ulong addCount = 0;
            // Example: 5,000 sons adds 5,000 (a doubling), while 3×10^12 adds only 10^12.
            if (Factory.Total <= 1000000000000)
            {
                addCount = Factory.Total;
            }
            else
            {
                addCount = 1000000000000;
            }
            Factory.HistoryCount += addCount;
            // Wrapped so that an analytics failure is logged without skipping the message and the
            // achievement check.
            try { Debug.Log("******************************OnFinishCharge"); DCVirtualCurrency.OnChargeOnlySuccess(6, "CNY", Ad.Channel); }
            catch (System.Exception e) { Debug.LogException(e); }
            MessageBox.Show(string.Empty, "提示", string.Format("您获得了{0}儿孙", addCount), string.Empty, null);
            Factory.CheckAchievement();
        } else if(sku == ChargeSku.ActivateLevel) {
            Factory.ActivityLimit(1);
			Factory.Coin += 600;
			Factory.Save();
			MessageBox.Show(string.Empty, "提示", "您已成功激活9~10关建筑，并获得600金币", string.Empty, null);
		}
	}
}
