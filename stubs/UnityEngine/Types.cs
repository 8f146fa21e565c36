// Stand-in for the Unity engine (not the real one): its values and small services as the game's
// scripts call them.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;

namespace UnityEngine
{
	public struct Vector2
	{
		public float x, y;
		public Vector2(float x, float y) { this.x = x; this.y = y; }
	}

	public struct Vector3
	{
		public float x, y, z;
		public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
		public static Vector3 zero { get { return new Vector3(0, 0, 0); } }
		public static Vector3 one { get { return new Vector3(1, 1, 1); } }
		public static float Distance(Vector3 a, Vector3 b) { Vector3 d = a - b; return (float)Math.Sqrt(d.x * d.x + d.y * d.y + d.z * d.z); }
		public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
		public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
		public static Vector3 operator *(Vector3 a, float d) { return new Vector3(a.x * d, a.y * d, a.z * d); }
		public static Vector3 operator /(Vector3 a, float d) { return new Vector3(a.x / d, a.y / d, a.z / d); }
		public override string ToString() { return string.Format("({0}, {1}, {2})", x, y, z); }
	}

	public struct Rect
	{
		public float x, y, width, height;
		public Rect(float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }
	}

	public struct Color
	{
		public float r, g, b, a;
		public Color(float r, float g, float b, float a = 1) { this.r = r; this.g = g; this.b = b; this.a = a; }
		public static Color white { get { return new Color(1, 1, 1); } }
		public static Color Lerp(Color x, Color y, float t) { return new Color(x.r + (y.r - x.r) * t, x.g + (y.g - x.g) * t, x.b + (y.b - x.b) * t, x.a + (y.a - x.a) * t); }
		public override string ToString() { return string.Format("RGBA({0}, {1}, {2}, {3})", r, g, b, a); }
	}

	public static class Random
	{
		static System.Random random = new System.Random();
		public static int Range(int min, int max) { return random.Next(min, max); }
	}

	public static class Debug
	{
		public static void Log(object message) { Console.WriteLine(message); }
		public static void LogError(object message) { Console.WriteLine("Error: " + message); }
		public static void LogException(Exception e) { Console.WriteLine("Exception: " + e); }
	}

	public static class Screen
	{
		public static int width = 640, height = 960;
		public static int sleepTimeout;
	}

	public static class SleepTimeout
	{
		public const int NeverSleep = -1;
	}

	public static class Application
	{
		public static int targetFrameRate = 30;
	}

	/// <summary>
	/// Kept in a text file, written on each change, so that the next start restores what was set.
	/// </summary>
	public static class PlayerPrefs
	{
		public static string path = Path.Combine(AppContext.BaseDirectory, "PlayerPrefs.txt");
		static Dictionary<string, string> values;

		static Dictionary<string, string> Values
		{
			get
			{
				if (values == null)
				{
					values = new Dictionary<string, string>();
					if (File.Exists(path))
					{
						foreach (string line in File.ReadAllLines(path)) values[line.Split('\t')[0]] = line.Split('\t')[1];
					}
				}
				return values;
			}
		}

		public static int GetInt(string key, int defaultValue) { return Values.ContainsKey(key) ? int.Parse(Values[key]) : defaultValue; }
		public static void SetInt(string key, int value) { SetString(key, value.ToString()); }
		public static string GetString(string key, string defaultValue) { return Values.ContainsKey(key) ? Values[key] : defaultValue; }

		public static void SetString(string key, string value)
		{
			Values[key] = value;
			File.WriteAllLines(path, Values.Select(p => p.Key + "\t" + p.Value));
		}

		public static void DeleteAll()
		{
			values = new Dictionary<string, string>();
			File.Delete(path);
		}
	}

	/// <summary>
	/// A real HTTP GET. The environment's WWW_HOST (host:port), when set, takes the place of the URL's
	/// host, so that a run or a test asks a server on this machine instead.
	/// </summary>
	public class WWW
	{
		static HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };
		public string error;
		public string text;
		volatile bool done;
		public bool isDone { get { return done; } }

		public WWW(string url)
		{
			string host = Environment.GetEnvironmentVariable("WWW_HOST");
			if (!string.IsNullOrEmpty(host))
			{
				UriBuilder local = new UriBuilder("http://" + host);
				url = new UriBuilder(url) { Host = local.Host, Port = local.Port }.ToString();
			}
			Get(url);
		}

		async void Get(string url)
		{
			try { text = await client.GetStringAsync(url); }
			catch (Exception e) { error = e.Message; }
			done = true;
		}
	}

	// A blank placeholder for a sound: a name and a length, no samples.
	public class AudioClip : Object
	{
		public float length;
	}

	/// <summary>
	/// Stand-in for the sound device: prints the clip it starts, and plays for the clip's length.
	/// </summary>
	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1, minDistance, maxDistance, time;
		public bool loop;
		float end = -1;
		public bool isPlaying { get { return Time.time < end; } }

		public void Play()
		{
			end = Time.time + clip.length;
			Console.WriteLine(string.Format("sound: {0} (volume {1})", clip.name, volume));
		}

		public void Stop() { end = -1; }
	}

	// A blank picture of the given size.
	public class Texture2D : Object
	{
		public int width, height;
		public Texture2D(int width, int height) { this.width = width; this.height = height; }
	}
}
