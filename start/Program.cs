using System;
using UnityEngine;

// Starts the game and reads typed commands until quit or the end of input; optional arguments set
// the screen's width and height.
public static class Program
{
	public static void Main(string[] args)
	{
		if (args.Length == 2)
		{
			Screen.width = int.Parse(args[0]);
			Screen.height = int.Parse(args[1]);
		}
		Scene.Start();
		for (string line = Console.ReadLine(); line != null && line.Trim() != "quit"; line = Console.ReadLine())
		{
			try { Console.Write(Scene.Command(line)); }
			catch (FormatException) { Console.WriteLine("wait takes a number of seconds"); }
		}
		Engine.Quit();
	}
}
