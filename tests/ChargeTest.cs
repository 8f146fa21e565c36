/*
 * Drives the store's charge dialogs and coin shop through Scene commands and checks coins,
 * descendant counts, limits and billing output. The billing stub never pays, so a purchase
 * completes only when a test calls ChargeDelegate's callback itself, and Restart then shows what
 * was saved.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

public class ChargeTest : GameTest
{
	[Fact]
	public void ChargeDialogDoublesSonsForCoins()
	{
		Factory.HistoryCount = 6000;
		Factory.Coin = 1300;
		Do("click storeBtn", "click openBtn");
		Assert.Equal("儿孙×2", Text("ChargeDialog/title"));
		Assert.Equal("当前有6000个儿孙\n花费 1200金币 可让当前儿孙翻倍", Text("ChargeDialog/desc"));
		Assert.Equal("儿孙数量翻倍", Text("openBtn/func"));
		Do("click ChargeDialog/submit");
		Assert.Null(Find("ChargeDialog"));
		// 1300 coins less the 1200 price leaves 100, and the 6000 descendants become 12000.
		Assert.Equal(100UL, Factory.TotalCoin);
		Assert.Equal(12000UL, Factory.Total);
		Assert.Equal("您获得了6000儿孙", Text("MessageBox/desc"));
		Assert.Equal(1, Factory.GetAchievementBounsCount());
	}

	// Doubles up to the cap, a flat trillion above; short of coins the text flashes, the dialog stays.
	[Fact]
	public void ChargeDialogCapAndShortfall()
	{
		Factory.HistoryCount = 1000000000000;
		Factory.Coin = 2399;
		Do("click storeBtn", "click openBtn", "click ChargeDialog/submit", "click openBtn");
		// The first submit doubled 10^12 to 2×10^12 for 1200 coins, leaving 1199, and the dialog
		// now offers a flat trillion.
		Assert.Equal(2000000000000UL, Factory.Total);
		Assert.Contains("增加1万亿", Text("ChargeDialog/desc"));
		Assert.Equal("儿孙增加1万亿", Text("openBtn/func"));
		Do("click ChargeDialog/submit", "wait 0.1");
		Assert.NotEqual(Color.white, Find("ChargeDialog/desc").GetComponent<UILabel>().color);
		Assert.NotNull(Find("ChargeDialog"));
		Assert.Equal(1199UL, Factory.TotalCoin);
		// 1199 + 1 makes the 1200 needed, so the next submit adds 10^12 to reach 3×10^12.
		Factory.Coin += 1;
		Do("wait 1", "click ChargeDialog/submit");
		Assert.Equal(3000000000000UL, Factory.Total);
	}

	[Fact]
	public void ActivateButtonLiftsLimitOnCompletedTransaction()
	{
		Do("click storeBtn", "click activateBtn");
		Assert.Equal("激活9~10关建筑", Text("ChargeDialog/title"));
		Assert.Contains("billing: ActivateLevel x1 not paid", Out("click ChargeDialog/submit"));
		Assert.True(Factory.IsLimit(1));
		Assert.True(Factory.items[3].IsLock);
		ChargeDelegate.onFinishPendingTransaction(ChargeSku.ActivateLevel, 1);
		Assert.Equal("您已成功激活9~10关建筑，并获得600金币", Text("MessageBox/desc"));
		// Restart rebuilds the game from PlayerPrefs, so the unlock and the 600 coins below show
		// that the purchase was saved.
		Restart();
		Assert.False(Factory.items[3].IsLock);
		Assert.Equal(600UL, Factory.TotalCoin);
		Do("click storeBtn", "click activateBtn");
		Assert.Null(Find("ChargeDialog"));
		Assert.Equal("您已经激活9~10关建筑！", Text("MessageBox/desc"));
	}

	// Opens from a coin skill's shortfall and from CoinShow's button.
	[Fact]
	public void CoinShopSellsCoinsBySku()
	{
		Do("click storeBtn", "click 技能翻倍", "click BuyDialog/buy", "wait 1");
		Assert.NotNull(Find("CoinShop"));
		Do("click CoinShop/close");
		Assert.Null(Find("CoinShop"));
		Do("click buyBtn");
		string billed = Out("click coin_400", "click coin_1200", "click coin_3600");
		foreach (string sku in new[] { "Coin400", "Coin1200", "Coin3600" }) Assert.Contains("billing: " + sku + " x1 not paid", billed);
		Assert.Equal(0UL, Factory.TotalCoin);
		ChargeDelegate.onFinishPendingTransaction(ChargeSku.Coin400, 1);
		ChargeDelegate.onFinishPendingTransaction(ChargeSku.Coin1200, 1);
		ChargeDelegate.onFinishPendingTransaction(ChargeSku.Coin3600, 1);
		Assert.Equal("您成功购买了3600金币", Text("MessageBox/desc"));
		// Buying coins leaves the level limit in place.
		Assert.True(Factory.IsLimit(1));
		Restart();
		// 400 + 1200 + 3600 coins, kept across the restart.
		Assert.Equal(5200UL, Factory.TotalCoin);
	}

	[Fact]
	public void CoinShowFollowsFactoryCounts()
	{
		Assert.Equal("x0", Text("coinShow"));
		Factory.Coin = 1500;
		Assert.Equal("x1500", Text("coinShow"));
		Factory.HistoryCoinCost = 300;
		// The shown count is Coin less HistoryCoinCost: 1500 − 300 = 1200.
		Assert.Equal("x1200", Text("coinShow"));
	}
}
