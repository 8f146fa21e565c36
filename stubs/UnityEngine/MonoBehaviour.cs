// Stand-in for the Unity engine (not the real one): scripts, their messages and coroutines, and the
// frame loop that the start runs in place of the Unity player.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class MonoBehaviour : Behaviour
	{
		internal bool awoken, started;
		internal List<Coroutine> coroutines = new List<Coroutine>();

		// Runs to its first yield at once, as in Unity.
		public Coroutine StartCoroutine(IEnumerator routine)
		{
			return Begin(routine, null);
		}

		public Coroutine StartCoroutine(string methodName)
		{
			return Begin((IEnumerator)Engine.Call(this, methodName, new object[0]), methodName);
		}

		public void StopCoroutine(string methodName)
		{
			coroutines.RemoveAll(c => c.name == methodName);
		}

		Coroutine Begin(IEnumerator routine, string name)
		{
			Coroutine c = new Coroutine { routine = routine, name = name, owner = this };
			coroutines.Add(c);
			c.Step();
			return c;
		}
	}

	public class Coroutine
	{
		internal IEnumerator routine;
		internal string name;
		internal MonoBehaviour owner;
		object wait;
		float resumeAt;
		int frame;

		// null waits a frame, WaitForSeconds game time, a WWW until it is done.
		internal bool Ready
		{
			get
			{
				WWW www = wait as WWW;
				return www != null ? www.isDone : Time.frameCount > frame && Time.time + 0.0001f >= resumeAt;
			}
		}

		internal void Step()
		{
			bool more;
			try { more = routine.MoveNext(); }
			catch (Exception e) { Debug.LogException(e); more = false; }
			if (!more)
			{
				owner.coroutines.Remove(this);
				return;
			}
			wait = routine.Current;
			WaitForSeconds w = wait as WaitForSeconds;
			resumeAt = Time.time + (w != null ? w.seconds : 0);
			frame = Time.frameCount;
		}
	}

	public class WaitForSeconds
	{
		internal float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public static class Time
	{
		public static float time;
		public static float deltaTime;
		public static int frameCount;
	}

	/// <summary>
	/// The stand-in's own loop: sends Awake, Start, Update and OnDisable as Unity does, steps the
	/// coroutines and destroys at the end of each frame.
	/// </summary>
	public static class Engine
	{
		internal static List<GameObject> objects = new List<GameObject>();
		internal static List<Object> destroyed = new List<Object>();

		public static IEnumerable<GameObject> Objects { get { return objects.ToList(); } }

		static List<MonoBehaviour> Active()
		{
			return objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<MonoBehaviour>()).ToList();
		}

		public static void Frame()
		{
			Time.deltaTime = 1f / Application.targetFrameRate;
			Time.time += Time.deltaTime;
			Time.frameCount++;
			foreach (MonoBehaviour mb in Active())
			{
				if (!mb.awoken || mb.started || !mb.enabled || !mb.gameObject.activeInHierarchy) continue;
				mb.started = true;
				IEnumerator start = Call(mb, "Start", new object[0]) as IEnumerator;
				if (start != null) mb.StartCoroutine(start);
			}
			foreach (MonoBehaviour mb in Active())
			{
				if (mb.started && mb.enabled && mb.gameObject.activeInHierarchy) Call(mb, "Update", new object[0]);
			}
			foreach (MonoBehaviour mb in Active())
			{
				foreach (Coroutine c in mb.coroutines.ToList())
				{
					if (mb.coroutines.Contains(c) && mb.gameObject.activeInHierarchy && c.Ready) c.Step();
				}
			}
			foreach (Object o in destroyed.Distinct().ToList()) Remove(o);
			destroyed.Clear();
		}

		// Runs frames for the given game time.
		public static void Run(float seconds)
		{
			for (int i = (int)Math.Round(seconds * Application.targetFrameRate); i > 0; i--) Frame();
		}

		// Destroys every object, as on quit.
		public static void Quit()
		{
			foreach (GameObject go in objects.Where(o => o.transform.parent == null).ToList()) Remove(go);
		}

		static void Remove(Object o)
		{
			GameObject go = o as GameObject;
			if (go == null)
			{
				Component c = (Component)o;
				c.gameObject.components.Remove(c);
				return;
			}
			if (!objects.Contains(go)) return;
			go.SetActive(false);
			foreach (GameObject child in Subtree(go)) objects.Remove(child);
			go.transform.parent = null;
		}

		static IEnumerable<GameObject> Subtree(GameObject go)
		{
			yield return go;
			foreach (Transform child in go.transform)
			{
				foreach (GameObject g in Subtree(child.gameObject)) yield return g;
			}
		}

		internal static void Awake(Component c)
		{
			MonoBehaviour mb = c as MonoBehaviour;
			if (mb == null || mb.awoken) return;
			mb.awoken = true;
			Call(mb, "Awake", new object[0]);
		}

		// Awake for what becomes active for the first time; OnDisable, and the end of its
		// coroutines, for what becomes inactive.
		internal static void Activate(GameObject go, bool on)
		{
			foreach (MonoBehaviour mb in go.components.OfType<MonoBehaviour>().ToList())
			{
				if (go.activeInHierarchy != on) return;
				if (on) Awake(mb);
				else if (mb.awoken)
				{
					mb.coroutines.Clear();
					if (mb.enabled) Call(mb, "OnDisable", new object[0]);
				}
			}
			foreach (Transform child in go.transform)
			{
				if (child.gameObject.activeSelf && go.activeInHierarchy == on) Activate(child.gameObject, on);
			}
		}

		// Calls a script's message by name, whatever its access; a message it lacks is passed over and
		// an exception is logged, as Unity does.
		public static object Call(MonoBehaviour mb, string method, object[] args)
		{
			for (Type t = mb.GetType(); t != null; t = t.BaseType)
			{
				MethodInfo m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
					.FirstOrDefault(x => x.Name == method && x.GetParameters().Length == args.Length);
				if (m == null) continue;
				try { return m.Invoke(mb, args); }
				catch (TargetInvocationException e) { Debug.LogException(e.InnerException); return null; }
			}
			return null;
		}
	}
}
