/*
 * Shows the coin total as "x" followed by the number, refreshes it on any Factory attribute
 * change, and opens CoinShop on click.
 */
using UnityEngine;

public class CoinShow : MonoBehaviour {
	public Button buyBtn;
	public UILabel coinShow;


	void Start() {
        Factory.attributeChangeListener += (attr) => {
            Refresh ();
        };

        buyBtn.eClick += (target) => {
            CoinShop.Show();
		};

		Refresh ();
	}

	void Refresh() {
		if(coinShow != null) coinShow.text = string.Format("x{0}", Factory.TotalCoin);
	}
}
