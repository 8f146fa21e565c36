/*
 * Single-instance coin shop. Each of the three buttons starts a ChargeDelegate charge for its sku,
 * and OnFinishCharge, subscribed to the pending-transaction event, credits coins to Factory.Coin,
 * saves and shows a message. Other skus return early, so this handler and ChargeDialog's can share
 * the event. Awake hides the panel and Show reactivates it.
 */
using UnityEngine;

public class CoinShop : MonoBehaviour {
	static CoinShop instance;

	public Button coin_400;
	public Button coin_1200;
	public Button coin_3600;
	public Button close;

	void Awake() {
		instance = this;
		
		close.eClick += (target) => {
			Hide();
		};

        ChargeDelegate.onFinishPendingTransaction += OnFinishCharge;

        coin_400.eClick += (target) => {
            BuyCoin(ChargeSku.Coin400, 400);
        };

        coin_1200.eClick += (target) => {
            BuyCoin(ChargeSku.Coin1200, 1200);
        };

        coin_3600.eClick += (target) => {
            BuyCoin(ChargeSku.Coin3600, 3600);
        };

		Hide();
	}

	public static void Hide() {
		if(instance != null) instance.gameObject.SetActive(false);
	}

	public static void Show() {
		if(instance == null) return;
		instance.gameObject.SetActive(true);
	}

    void BuyCoin(string sku, int amount) {
        ChargeDelegate.Charge(sku, 1);
    }


    void OnFinishCharge(string sku, int count) {
        if (sku != ChargeSku.Coin400 && sku != ChargeSku.Coin1200 && sku != ChargeSku.Coin3600) {
			return;
		}
		Debug.Log("******************************OnFinishCharge sku:"+sku+", Count:"+count);
		
        if (sku == ChargeSku.Coin400)
        {
            // The credited amount comes from the sku and overwrites the count passed in, so
            // Coin400 with count 2 still credits 400.
            count = 400;
        }
        else if(sku == ChargeSku.Coin1200)
        {
            count = 1200;
        }
        else if(sku == ChargeSku.Coin3600)
        {
            count = 3600;
        }
        else
        {
            return;
        }
        Factory.Coin += (ulong)count;
		Factory.Save();
        MessageBox.Show(string.Empty, "提示", string.Format("您成功购买了{0}金币", count), string.Empty, null); 
    }
}
