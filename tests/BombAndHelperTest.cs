/*
 * Tests bomb kinds, a bomb's approach and blast, the floating damage label, the download cache and
 * the coroutine helper, each on a fresh game. Fix swaps the stub Random's private generator by
 * reflection, so each test sets the draws and reads back the range's end. Time moves only through
 * Engine.Run.
 */
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Threading;
using UnityEngine;
using Xunit;

public class BombAndHelperTest : GameTest
{
	// Random.Range's draw, fixed to n; keeps the range's end.
	class Draw : System.Random
	{
		public int n, end;
		public override int Next(int min, int max) { end = max; return n; }
	}

	static Draw Fix(int n)
	{
		Draw d = new Draw { n = n };
		typeof(Random).GetField("random", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, d);
		return d;
	}

	GameObject Make(params System.Type[] types)
	{
		GameObject go = new GameObject("made");
		go.transform.parent = root.transform;
		foreach (System.Type t in types) go.AddComponent(t);
		return go;
	}

	[Fact]
	public void BombTypeNew()
	{
		// With no mountain passed, draws run from 0 to 109: 59 is still kind 0, 60 starts kind 1
		// and 109 is kind 2.
		Draw d = Fix(59);
		Assert.Equal(0, BombType.New().type);
		Assert.Equal(110, d.end);
		d.n = 60;
		Assert.Equal(1, BombType.New().type);
		d.n = 109;
		Assert.Equal(2, BombType.New().type);
		Factory.mountains[4].passed = true;
		d.n = 129;
		Assert.Equal(3, BombType.New().type);
		// With mountains 2 to 4 passed the range ends at 145, and its last draw, 144, is kind 5.
		Factory.mountains[2].passed = Factory.mountains[3].passed = true;
		d.n = 144;
		BombType t = BombType.New();
		Assert.Equal(145, d.end);
		Assert.Equal(5, t.type);
		Assert.Equal(new[] { "90006_1", "90006_1", "90006_5" }, new[] { t.IdleSprite(), t.MoveSprites()[0], t.DieSprite() });
		Assert.Equal(new[] { 150f, 8, 100, 15, 15 }, new[] { t.Speed(), t.HP(), t.Hurt(), t.collision.x, t.collision.y });
	}

	[Fact]
	public void BombInitAttackedBlast()
	{
		Fix(0); // kind 0: speed 50, 1 HP
		GameObject go = Make(typeof(UISprite), typeof(TweenAlpha), typeof(TweenPosition), typeof(Bomb));
		Bomb b = go.GetComponent<Bomb>();
		UISprite s = go.GetComponent<UISprite>();
		b.Init(Vector3.zero, new Vector3(150, 0, 0), new Rect());
		Assert.Equal(0, s.alpha);
		// Kind 0 moves 50 units a second, so 1.5 s toward (150, 0, 0) puts it near x = 75, by
		// which time it has faded in fully.
		Engine.Run(1.5f);
		Assert.Equal(1, s.alpha);
		Assert.InRange(go.transform.localPosition.x, 73, 77);
		s.spriteName = "";
		Engine.Run(0.25f);
		Assert.Equal("90001_1", s.spriteName);
		Assert.False(b.Attacked(1));
		Assert.True(b.Attacked(0.01f));
		Vector3 hit = go.transform.localPosition;
		b.Blast();
		Engine.Run(0.25f); // the move sprites would be back by now
		Assert.Equal("90001_4", s.spriteName);
		Assert.Equal(1, s.alpha);
		Engine.Run(1.5f);
		Assert.Equal(hit, go.transform.localPosition);
		Assert.Equal(0, s.alpha);
	}

	[Fact]
	public void DamegeCtrBegin()
	{
		Draw d = Fix(2);
		GameObject go = Make(typeof(UILabel), typeof(TweenPosition), typeof(DamegeCtr));
		go.GetComponent<DamegeCtr>().Begin();
		d.n = 0; // a second draw would pick another pair
		Engine.Run(0.43f); // 0.4 s and the frame that ends the tween
		Assert.Equal(MountainCtr.instance.hpUp[2], go.transform.localPosition);
		// The label is still there 0.73 s after Begin; by 0.86 s it has reached the pair's other
		// point and has been destroyed at the end of a frame.
		Engine.Run(0.3f);
		Assert.Contains(go, Engine.Objects);
		Engine.Run(0.13f);
		Assert.Equal(MountainCtr.instance.hpDown[2], go.transform.localPosition);
		Assert.DoesNotContain(go, Engine.Objects);
	}

	[Fact]
	public void ResourceMDownload()
	{
		// Port 0 lets the system pick a free port, and WWW_HOST then sends every WWW request to
		// it.
		TcpListener server = new TcpListener(IPAddress.Loopback, 0);
		server.Start();
		string url = "http://127.0.0.1:" + ((IPEndPoint)server.LocalEndpoint).Port;
		System.Environment.SetEnvironmentVariable("WWW_HOST", url.Substring(7));
		WWW a = ResourceM.Download(url + "/a/bomb.png");
		// A URL that differs only in folder and extension gets the same WWW, while bomb2 gets its
		// own, so just two requests reach the server.
		Assert.Same(a, ResourceM.Download(url + "/b/bomb.jpg"));
		WWW b = ResourceM.Download(url + "/a/bomb2.png");
		Assert.NotSame(a, b);
		List<string> paths = new List<string>();
		// Polls for up to 3 s, answering each waiting connection with a fixed two-byte body;
		// sorting removes the arrival order of the two paths.
		for (int i = 0; i < 300 && !(a.isDone && b.isDone); i++, Thread.Sleep(10))
		{
			while (server.Pending()) using (TcpClient c = server.AcceptTcpClient())
			{
				paths.Add(new StreamReader(c.GetStream()).ReadLine().Split(' ')[1]);
				c.GetStream().Write("HTTP/1.1 200 OK\r\nContent-Length: 2\r\n\r\nok"u8);
			}
		}
		server.Stop();
		paths.Sort();
		Assert.Equal(new[] { "/a/bomb.png", "/a/bomb2.png" }, paths);
		Assert.Equal("ok", a.text);
	}

	int steps;
	IEnumerator Steps() { steps++; yield return new WaitForSeconds(0.5f); steps++; }

	[Fact]
	public void CoroutineSupportStart()
	{
		CoroutineSupport.Start(Steps());
		Assert.Equal(1, steps);
		// The routine ran to its first yield at once and waits 0.5 s, so it has not resumed after
		// 0.4 s but has after 0.6 s.
		Engine.Run(0.4f);
		Assert.Equal(1, steps);
		Engine.Run(0.2f);
		Assert.Equal(2, steps);
	}
}
