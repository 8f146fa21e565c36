/*
 * Clicks the five tab buttons and checks the results. Only the chosen panel is shown and its
 * button tinted white, and the store flag tracks unseen, unlocked, visible, unowned items. Tabs
 * also advance guide steps, and a confirm box appears before leaving a skill in use. The mountain
 * tab scrolls to the next mountain, and camera and tab positions adjust on a narrow screen.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class TabBarTest : GameTest
{
	static string[] tabs = { "game", "store", "system", "achi", "mountain" };

	static Vector3 Pos(string name) { return Find(name).transform.localPosition; }

	/// <summary>
	/// Recomputes the store flag first, so the check reflects the items' current state rather than
	/// the last redraw.
	/// </summary>
	static void Flag(bool shown) { Operate.UpdateStoreFlag(); Assert.Equal(shown, Find("storeFlag") != null); }

	[Fact]
	public void TabShowsItsPanelAlone()
	{
		foreach (string t in tabs)
		{
			Do("click " + t + "Btn");
			foreach (string o in tabs)
			{
				Assert.Equal(o == t, Find(o + "UI") != null);
				// Only the active tab's button is tinted white.
				Assert.Equal(o == t, Find(o + "Btn").GetComponent<UISprite>().color.Equals(Color.white));
			}
		}
		// the open tab again: back to the top, no redraw
		Find("Scroll View").transform.localPosition = new Vector3(0, 300, 0);
		NewBie.step = NewBieStep.CLICK_SKILL;
		Do("click mountainBtn");
		Assert.Equal(Vector3.zero, Pos("Scroll View"));
		Assert.Null(Find("NewBie/CLICK_SKILL"));
	}

	[Fact]
	public void FlagsFollowStoreAndAchievements()
	{
		Assert.NotNull(Find("storeFlag"));
		Assert.Null(Find("achiFlag"));
		Do("click storeBtn");
		Assert.Null(Find("storeFlag"));
		// Opening the store records items 1 and 2 as seen, which clears the flag.
		Assert.Equal(new[] { 1, 2 }, StoreUI.list);
		Factory.HistoryCount = 20000;
		Do("click 神之左手", "click BuyDialog/buy");
		Assert.Equal("2", Text("achiHitCount"));
		Assert.NotNull(Find("storeFlag")); // 1001, 1004 unowned
	}

	[Fact]
	public void StoreFlagSkipsSeenLockedHiddenOwned()
	{
		Do("click storeBtn");
		// Every unlocked skill owned and every locked one left at zero leaves nothing to flag.
		foreach (SkillItem s in Factory.skillitems.Values) s.count = s.IsLock ? 0 : 1;
		Flag(false);
		// Forgetting that item 2 was seen brings the flag back; hiding the item or owning it
		// clears it again.
		StoreUI.list.Remove(2);
		Flag(true);
		Factory.items[2].Visial = false;
		Flag(false);
		Factory.items[2].Visial = true;
		Factory.items[2].count = 1;
		Flag(false);
	}

	[Fact]
	public void GuideMovesOnStoreAndMountainTabs()
	{
		Do("click storeBtn");
		Assert.Equal(NewBieStep.CLICK_ITEM, NewBie.step);
		Assert.NotNull(Find("NewBie/CLICK_CELL"));
		NewBie.step = NewBieStep.CLICK_STORE2;
		NewBie.step_notify = NewBieStep.CLICK_STORE4;
		Do("click storeBtn");
		Assert.Equal(NewBieStep.CLICK_SKILL, NewBie.step);
		Assert.Equal(NewBieStep.CLICK_ITEM2, NewBie.step_notify);
		NewBie.step = NewBieStep.CLICK_STORE3;
		Do("click storeBtn");
		Assert.Equal(NewBieStep.CLICK_SHAREWX, NewBie.step);
		NewBie.step = NewBieStep.CLICK_MOUNTAIN;
		// With skill 1000 closed, the mountain tab points the guide at attacking the mountain;
		// once it is open, the guide moves on to using a skill.
		Factory.mountSkills[1000].isOpen = false;
		Do("click mountainBtn");
		Assert.NotNull(Find("NewBie/CLICK_ATTMOUNTAIN"));
		NewBie.step = NewBieStep.CLICK_MOUNTAIN;
		Factory.mountSkills[1000].isOpen = true;
		Do("click mountainBtn");
		Assert.Equal(NewBieStep.CLICK_USESKILL, NewBie.step);
	}

	[Fact]
	public void SkillInUseConfirmsTheSwitch()
	{
		foreach (string t in new[] { "game", "store", "achi" })
		{
			Do("click mountainBtn");
			// A skill in use holds the player on the mountain tab behind a message box; confirming
			// ends the skill and opens the chosen tab.
			MountainCtr.instance.isUsing = Factory.mountSkills[1001].onUse = true;
			Do("click " + t + "Btn");
			Assert.NotNull(Find("mountainUI"));
			Assert.NotNull(Find("MessageBox"));
			Do("click MessageBox/ok");
			Assert.NotNull(Find(t + "UI"));
			Assert.False(MountainCtr.instance.isUsing || Factory.mountSkills[1001].onUse);
		}
	}

	[Fact]
	public void MountainTabGoesToTheNextMountain()
	{
		for (int i = 1; i <= 9; i++) Factory.mountains[i].passed = true;
		MountainCtr.instance.isUsing = Factory.mountSkills[1003].onUse = true;
		Do("click mountainBtn", "wait 3");
		// Nine mountains passed scrolls the view to the tenth, which has no new flag while the
		// ninth still shows one.
		Assert.Equal(new Vector3(-555, 0, 0), Pos("mountainUI/scrollView"));
		Assert.False(MountainCtr.instance.isUsing || Factory.mountSkills[1003].onUse);
		Assert.Null(Find("mountain10/newflag"));
		Assert.NotNull(Find("mountain9/newflag"));
		Assert.Equal("第10座山", Text("levelLabel"));
		Assert.NotNull(Find("SoundPlay/mountain2"));
	}

	[Fact]
	public void MountainTabStopsSoundSpringsAndWaitsForMove()
	{
		Factory.mountains[1].passed = Factory.mountains[2].passed = true;
		Do("click mountainBtn", "wait 3");
		Assert.Null(Find("SoundPlay/common"));
		Assert.Equal(new Vector3(-155, 0, 0), Pos("mountainUI/scrollView"));
		for (int i = 1; i <= 49; i++) Factory.mountains[i].passed = true;
		Do("click mountainBtn", "wait 3");
		Assert.Equal(new Vector3(-3755, 0, 0), Pos("mountainUI/scrollView"));
		Do("click gameBtn");
		// While a mountain is moving, the mountain tab does not open.
		Mountain.instance.isMoveMountain = true;
		Do("click mountainBtn");
		Assert.Null(Find("mountainUI"));
	}

	[Fact]
	public void NarrowScreenScalesCameraAndSpreadsTabs()
	{
		Assert.Equal(Vector3.one, Find("Camera").transform.localScale);
		Assert.Equal(-256f, Pos("gameBtn").x);
		float[] x = tabs.Select(t => Pos(t + "Btn").x).ToArray();
		Engine.Quit();
		Screen.width = 540; // 9:16
		Scene.Start();
		// On the 540-wide screen the camera shrinks by 0.84375 and every tab button's x shrinks by
		// the same factor.
		Assert.Equal(Vector3.one * 0.84375f, Find("Camera").transform.localScale);
		for (int i = 0; i < 5; i++) Assert.Equal(x[i] * 0.84375f, Pos(tabs[i] + "Btn").x);
	}
}
