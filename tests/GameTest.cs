using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Threading;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts the game as the start does, from a fresh static state and empty PlayerPrefs.
/// </summary>
public abstract class GameTest : IDisposable
{
	protected GameObject root;

	protected GameTest()
	{
		PlayerPrefs.path = Path.Combine(AppContext.BaseDirectory, "test-prefs.txt");
		// The location lookup asks a closed port on this machine, unless a test serves it.
		Environment.SetEnvironmentVariable("WWW_HOST", "127.0.0.1:9");
		PlayerPrefs.DeleteAll();
		Restart();
	}

	// A new start on what PlayerPrefs holds now, as when the program is started again.
	protected void Restart()
	{
		string path = PlayerPrefs.path;
		List<Type> types = new[] { typeof(Main).Assembly, typeof(Scene).Assembly }.SelectMany(a => a.GetTypes())
			.Where(t => !t.IsGenericTypeDefinition && !t.Name.StartsWith("<")).ToList();
		foreach (Type t in types) RuntimeHelpers.RunClassConstructor(t.TypeHandle);
		foreach (FieldInfo f in types.SelectMany(t => t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic)))
		{
			if (!f.IsLiteral && !f.IsInitOnly) f.SetValue(null, f.FieldType.IsValueType ? Activator.CreateInstance(f.FieldType) : null);
		}
		// A type whose initializer reads another's tables runs again once those are back.
		List<Type> pending = types.Where(t => t.TypeInitializer != null).ToList();
		for (int round = 0; round < 3 && pending.Count > 0; round++)
		{
			pending.RemoveAll(t => { try { Run(t.TypeInitializer); return true; } catch (Exception) { return false; } });
		}
		PlayerPrefs.path = path;
		root = Scene.Start();
	}

	// Reflection won't run a type initializer twice; a call through its pointer does.
	static unsafe void Run(ConstructorInfo initializer)
	{
		((delegate*<void>)initializer.MethodHandle.GetFunctionPointer())();
	}

	protected static string Do(params string[] commands)
	{
		string output = "";
		foreach (string c in commands) output += Scene.Command(c);
		return output;
	}

	// What the game prints while act runs, then while frames run (3 s at most) until `until` shows.
	protected static string Out(Action act, string until = null)
	{
		TextWriter old = Console.Out;
		StringWriter sw = new StringWriter();
		Console.SetOut(sw);
		try
		{
			act();
			for (int i = 0; until != null && i < 300 && !sw.ToString().Contains(until); i++) { Engine.Frame(); Thread.Sleep(10); }
		}
		finally { Console.SetOut(old); }
		return sw.ToString();
	}

	// What the game prints while the commands run.
	protected static string Out(params string[] commands)
	{
		return Out(() => Do(commands));
	}

	protected static string Text(string name)
	{
		return Find(name).GetComponent<UILabel>().text;
	}

	protected static GameObject Find(string name)
	{
		return Scene.Find(name);
	}

	public void Dispose()
	{
		Engine.Quit();
	}
}
