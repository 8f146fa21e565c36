/*
 * Drives the share button with scripted clicks and waits. It checks the reward a share grants, the
 * three-hour gap between rewarded shares held in WeiXin.dt, the due-time label that survives a
 * restart, and the achievement reward text shown while the reward sprite is held.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

public class ShareTest : GameTest
{
	[Fact]
	public void ShareButtonSharesFromGameTab()
	{
		Factory.HistoryCount = 20000;
		Factory.HistoryCost = 5000;
		Do("click storeBtn");
		Assert.DoesNotContain("WeChat share", Out("click shareBtn", "wait 0.3"));
		Assert.NotNull(Find("gameUI"));
		Assert.Null(Find("storeUI"));
		// 15000 is HistoryCount minus HistoryCost; the share's reward of 5000 children then lifts
		// Total to 20000.
		Assert.Contains("我已经有1.5万个儿孙了", Out("wait 0.3"));
		Assert.Equal(20000UL, Factory.Total);
		Assert.Equal("2万", Text("gameUI/total"));
		Assert.Equal(1, Factory.ShareCount);
	}

	[Fact]
	public void ShareRewardsCoinsLaterAndOnlyEvery3Hours()
	{
		Do("click storeBtn", "click shareBtn", "wait 0.6", "click storeBtn");
		// Within 3 hours: shared, not rewarded.
		Assert.Contains("WeChat share", Out("click shareBtn", "wait 0.6"));
		Assert.Equal(5000UL, Factory.Total);
		Assert.Equal(0UL, Factory.TotalCoin);
		// Backdating the last share by three hours makes the next one due, and that one pays 20
		// coins rather than children.
		WeiXin.dt = DateTime.Now.AddHours(-3);
		Do("click storeBtn", "click shareBtn", "wait 0.6");
		Assert.Equal(5000UL, Factory.Total);
		Assert.Equal(20UL, Factory.TotalCoin);
		Assert.Equal(2, Factory.ShareCount);
	}

	[Fact]
	public void ShareInfoShowsDueTimeAndRewardKeptAcrossStarts()
	{
		Do("click storeBtn");
		Assert.Equal("分享微信", Text("shareInfo/desc"));
		Assert.Equal("奖励子孙*5000", Text("shareInfo/func"));
		Do("click shareBtn", "wait 0.6");
		Engine.Quit();
		Restart();
		Do("click storeBtn");
		Assert.Matches(@"^(3:00:00|2:59:5\d)$", Text("shareInfo/desc"));
		Assert.Equal("奖励金币*20", Text("shareInfo/func"));
		// This puts the last share 7075 seconds back, so 3725 seconds, 1:02:05, remain; the
		// pattern also accepts 1:02:04 in case a second passes.
		WeiXin.dt = DateTime.Now.AddSeconds(3725 - 3 * 3600);
		Engine.Frame();
		Assert.Matches(@"^1:02:0[45]$", Text("shareInfo/desc"));
	}

	[Fact]
	public void RewardDescShowsTextWhilePressed()
	{
		Do("click achiBtn");
		Assert.Null(Find("achiUI/rewarddesc"));
		Do("press achiUI/reward");
		Assert.Equal("奖励:子孙攻击力永久提升", Text("rewarddesc/Label"));
		Do("release achiUI/reward");
		Assert.Null(Find("achiUI/rewarddesc"));
	}

	[Fact]
	public void RewardDescTextFollowsOtherSprites()
	{
		string[][] cases = { new[] { "21040", "奖励:子孙暴击伤害提高" }, new[] { "10045", "奖励:子孙生产速度永久提升" }, new[] { "60000", "奖励:金币加成（个）" } };
		foreach (string[] c in cases)
		{
			// Each case restarts so the sprite set in the previous pass does not carry over.
			Restart();
			root.transform.Find("achiUI").Find("reward").GetComponent<UISprite>().spriteName = c[0];
			Do("click achiBtn", "press achiUI/reward");
			Assert.Equal(c[1], Text("rewarddesc/Label"));
		}
	}
}
