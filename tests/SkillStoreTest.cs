/*
 * Checks the store's six skill cells and the buy dialog behind them. It covers what each cell
 * shows, the cost and level text, and spending children or coins on a purchase. It also covers the
 * flash and coin shop when funds fall short, message boxes for locked or maxed skills, the guide
 * step a purchase advances, and levels and new flags kept after a restart.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

public class SkillStoreTest : GameTest
{
	[Fact]
	public void StoreShowsSixSkillCells()
	{
		// Giving skill 1001 level 2 makes its cell show a level label, while the unbought first
		// skill shows none.
		Factory.skillitems[1001].count = Factory.mountSkills[1001].level = 2;
		string s = Do("click storeBtn", "screen");
		string[] names = { "神之左手", "神赐神力", "添加暴击", "继续繁殖", "技能翻倍", "立即冷却" };
		for (int i = 0; i < 6; i++) Assert.Contains(names[i] + "/icon: [k" + (i + 1) + "]", s);
		Assert.Contains("神赐神力/level: LV:2", s);
		Assert.DoesNotContain("神之左手/level", s);
		Assert.Contains("添加暴击/lockFlag", s);
		Assert.DoesNotContain("添加暴击/newFlag", s);
		Assert.Contains("神之左手/newFlag", s);
		// Opening and closing a cell's dialog marks it seen, so its new flag goes away.
		Assert.DoesNotContain("神之左手/newFlag", Do("click 神之左手", "click close", "screen"));
	}

	[Fact]
	public void ClickOpenSkillOpensBuyDialog()
	{
		string s = Do("click storeBtn", "click 神之左手", "screen");
		Assert.Contains("BuyDialog/cost: 需要派遣 1000 个儿孙", s);
		Assert.Contains("BuyDialog/total: 技能等级：1", s);
		Assert.Contains("desc: 自动攻击山体，每秒攻击10次", s);
		s = Do("click close", "click 技能翻倍", "screen");
		Assert.Contains("BuyDialog/cost: 需要消耗 100 金币", s);
		Assert.Contains("BuyDialog/total: 技能等级：1", s);
	}

	[Fact]
	public void BuySpendsCostAndRaisesLevel()
	{
		Factory.HistoryCount = 5000;
		Assert.Contains("buy 神之左手", Out("click storeBtn", "click 神之左手", "click buy"));
		string s = Do("screen");
		// 5000 children minus the 1000 the first skill costs leaves a Total of 4000.
		Assert.Equal(4000UL, Factory.Total);
		Assert.Contains("每秒攻击10次", Factory.skillitems[1000].currentdesc);
		Assert.Contains("神之左手/level: LV:1", s);
		Assert.Contains("BuyDialog/total: 技能等级：2", s);
		Assert.Contains("storeBtn/storeFlag", s);
		Assert.Contains("achiHitCount: 1", s);
		// coins: 技能翻倍 up to its max, 9
		Factory.Coin = 1000;
		Do("click close", "click 技能翻倍");
		for (int i = 0; i < 9; i++) Do("click buy");
		// Nine buys spend 900 of the 1000 coins, leaving 100; at level 9 the dialog gives way to a
		// message box and the cell becomes show-only.
		Assert.Equal(100UL, Factory.TotalCoin);
		Assert.Equal(9, Factory.mountSkills[1004].level);
		Assert.Null(Find("BuyDialog/buy"));
		Assert.NotNull(Find("MessageBox/ok"));
		Assert.True(Find("技能翻倍").GetComponent<SkillCtr>().onlyShow);
	}

	[Fact]
	public void BuyShowsCooldownOfNewLevel()
	{
		Factory.Coin = 900;
		Do("click storeBtn", "click 技能翻倍", "click buy");
		// the dialog shows level 2's cooldown: 600 - 2 * 60
		Assert.Contains("冷却时间480分钟", Text("BuyDialog/desc"));
	}

	[Fact]
	public void BuyWithoutEnoughFlashesCost()
	{
		Do("click storeBtn", "click 神之左手", "click buy", "wait 0.1");
		UILabel cost = Find("BuyDialog/cost").GetComponent<UILabel>();
		// With nothing to spend, the cost label flashes off white and is back to white a second
		// later, and nothing is charged.
		Assert.NotEqual(Color.white, cost.color);
		Do("wait 1");
		Assert.Equal(Color.white, cost.color);
		Assert.Equal(0UL, Factory.HistoryCost);
		Assert.Null(Find("CoinShop/close"));
		Do("click close", "click 技能翻倍", "click buy");
		Assert.Null(Find("CoinShop/close"));
		// Short of coins, the coin shop opens only after the flash, with the buy dialog still up
		// under it.
		Do("wait 1");
		Assert.NotNull(Find("CoinShop/close"));
		Assert.NotNull(Find("BuyDialog/buy"));
	}

	[Fact]
	public void InfoBoxCloseAndShowCoin2()
	{
		Do("click storeBtn", "click 添加暴击");
		Assert.Equal("尚未开启", Text("MessageBox/lock"));
		Assert.Null(Find("BuyDialog/buy"));
		// At level 10 this skill opens a message box instead of a buy dialog.
		Factory.skillitems[1001].count = Factory.mountSkills[1001].level = 10;
		Do("click ok", "click 神赐神力");
		Assert.NotNull(Find("MessageBox/ok"));
		Assert.Null(Find("BuyDialog/buy"));
		Do("click ok", "click 技能翻倍");
		// Called directly with an empty description and no callback, the dialog leaves out its
		// level label.
		BuyDialog.ShowCoin2("k5", "技能翻倍", 100, "", null);
		Assert.Null(Find("BuyDialog/total"));
		Do("click close");
		Assert.Null(Find("BuyDialog/buy"));
	}

	[Fact]
	public void GuideBuyOpensSkill1000()
	{
		NewBie.step = NewBieStep.CLICK_STORE2;
		Factory.HistoryCount = 1000;
		Do("click storeBtn", "click 神之左手");
		Factory.mountSkills[1000].isOpen = false; // to see the guide open it
		Do("click buy");
		Assert.True(Factory.mountSkills[1000].isOpen);
		Assert.Equal(NewBieStep.CLICK_MOUNTAIN, NewBie.step);
		Assert.NotNull(Find("NewBie/CLICK_MOUNTAIN"));
	}

	[Fact]
	public void SkillLevelsAndNewFlagsKeptAcrossStarts()
	{
		Factory.HistoryCount = 1000;
		Do("click storeBtn", "click 神之左手", "click buy", "click close", "click 技能翻倍", "click close");
		Engine.Quit();
		Restart();
		string s = Do("click storeBtn", "screen");
		Assert.Contains("神之左手/level: LV:1", s);
		Assert.Contains("神赐神力/newFlag", s);
		Assert.DoesNotContain("技能翻倍/newFlag", s);
		Assert.Equal(10f, Factory.mountSkills[1000].skillValue);
	}
}
