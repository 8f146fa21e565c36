/*
 * Checks what the game saves and restores across Quit and Restart, its timed autosave, its
 * location lookup, and when its sounds start and stop. Playing lists the names of SoundPlay's
 * children, and Buy spends 100 of its 120 coins on a skill, which leaves 20.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using UnityEngine;
using Xunit;

public class SaveAndSoundTest : GameTest
{
	static string[] Playing() => Find("SoundPlay").transform.Cast<Transform>().Select(t => t.name).ToArray();

	static void Buy()
	{
		Factory.Coin = 120;
		Do("click storeBtn", "click 技能翻倍", "click BuyDialog/buy");
	}

	[Fact]
	public void StartRestoresWhatQuitSaved()
	{
		Factory.ActivityLimit(1);
		Buy();
		Do("click shareBtn", "wait 1", "click systemBtn", "click on_off");
		DateTime dt = WeiXin.dt;
		// Restart resets static fields and rebuilds from PlayerPrefs, so whatever matches below
		// was saved.
		Engine.Quit();
		string log = Out(Restart);
		Assert.Equal(new[] { 1, 2, 3 }, StoreUI.list.OrderBy(i => i));
		Assert.Equal(dt, WeiXin.dt);
		Assert.Equal(1, Factory.ShareCount);
		Assert.False(Factory.IsLimit(1));
		string screen = Do("screen");
		Assert.Contains("coinShow: x20", screen);
		Assert.Contains("total: 5000", screen);
		Assert.Contains("achiHitCount: 1", screen);
		Assert.Contains("LV:1", Do("click storeBtn", "screen"));
		// Sound was switched off before quitting, so the restored start plays nothing.
		Assert.DoesNotContain("sound:", log);
	}

	[Fact]
	public void StartAutoSavesEvery20Seconds()
	{
		Buy();
		Do("wait 15");
		// Nothing is saved 15 s in; by 25 s the autosave has run.
		Assert.Null(PlayerPrefs.GetString("Coin", null));
		Do("wait 10");
		string log = Out(Restart);
		Assert.Equal(20UL, Factory.TotalCoin);
		Assert.Equal(1, Factory.mountSkills[1004].level);
		// Sound is on here, so the restart starts the background music.
		Assert.Contains("sound: common", log);
	}

	[Fact]
	public void StartLogsLocationAndSurvivesFailedLookup()
	{
		TcpListener tcp = new TcpListener(IPAddress.Loopback, 0);
		tcp.Start();
		int port = ((IPEndPoint)tcp.LocalEndpoint).Port;
		// Stopping the listener leaves a free port with nothing listening, so the first lookup
		// fails, and the start must then log neither a location nor an exception.
		tcp.Stop();
		Environment.SetEnvironmentVariable("WWW_HOST", "127.0.0.1:" + port);
		try
		{
			string log = Out(Restart, "我的位置");
			Assert.DoesNotContain("我的位置", log);
			Assert.DoesNotContain("Exception", log);
			using HttpListener http = new HttpListener();
			http.Prefixes.Add("http://127.0.0.1:" + port + "/");
			http.Start();
			// Answers one request with a JSON location, which the next start logs.
			http.GetContextAsync().ContinueWith(t =>
			{
				t.Result.Response.OutputStream.Write(Encoding.UTF8.GetBytes("{\"country\":\"中国\",\"province\":\"广东\",\"city\":\"深圳\"}"));
				t.Result.Response.Close();
			});
			Assert.Matches("我的位置：中国.*广东.*深圳", Out(Restart, "我的位置"));
		}
		finally { Environment.SetEnvironmentVariable("WWW_HOST", null); }
	}

	[Fact]
	public void SoundOnOffIsKeptAndClicksSound()
	{
		Do("click storeBtn", "click openBtn");
		Assert.DoesNotContain("sound:", Out(() => Do("click restore"))); // no listener, no click
		Do("click systemBtn");
		Assert.Equal(new[] { "common", "click" }, Playing().Distinct());
		Assert.DoesNotContain("sound:", Out(() => Do("click on_off")));
		Assert.Contains("on_off: [60100_2]", Do("screen"));
		// Switching off stops every playing sound, and the setting survives the restart.
		Assert.Empty(Playing());
		Restart();
		Assert.Contains("on_off: [60100_2]", Do("click systemBtn", "screen"));
		Assert.Empty(Playing());
		string log = Out(() => Do("click on_off"));
		Assert.Contains("on_off: [60100_1]", Do("screen"));
		Assert.Contains("sound: common", log);
		Assert.Contains("sound: click", log);
	}

	[Fact]
	public void SoundEatLoopsAndFuckReturnsToBackground()
	{
		string log = Out(() => { SoundPlay.Eat(); Engine.Run(7); });
		// Within 7 s the eat sound starts three times and is the only sound playing.
		Assert.Equal(3, log.Split("sound: eat").Length - 1);
		Assert.Equal(new[] { "eat" }, Playing());
		log = Out(() => { SoundPlay.Fuck(); Engine.Run(1.9f); });
		Assert.Equal(1, log.Split("sound: fuck").Length - 1);
		Assert.DoesNotContain("common", log);
		Assert.DoesNotContain("fuck", Playing());
		// Background music does not come back within 1.9 s of the fuck sound, but it does by 2.1
		// s.
		Assert.Contains("sound: common", Out(() => Engine.Run(0.2f)));
	}

	[Fact]
	public void SoundMountainMusicFollowsLevel()
	{
		for (int i = 1; i < 5; i++) Factory.mountains[i].passed = true;
		Assert.Contains("sound: mountain1 (", Out(() => Do("click mountainBtn")));
		// On the mountain view the music after those 2.1 s is the mountain's own, not common.
		Assert.DoesNotContain("common", Out(() => { SoundPlay.Fuck(); Engine.Run(2.1f); }));
		Assert.Equal(new[] { "mountain1" }, Playing());
		Factory.mountains[5].passed = true;
		Assert.Contains("sound: mountain11 (", Out(Mountain.instance.Redraw));
		MountainCtr.instance.isFinal = true;
		Assert.Contains("sound: mountain12 (", Out(() => { Mountain.instance.Redraw(); Engine.Frame(); }));
		Assert.Equal(new[] { "mountain12" }, Playing());
	}
}
