// Stands in for Unity starting the game on a phone: it sets up the engine stand-in, loads the first scene
// and turns typed commands, one a line on standard input, into the player's input.
using System;
using System.Globalization;
using System.IO;
using UnityEngine;

/// <summary>
/// Options are read left to right, and each option takes the next argument as its value through
/// args[++i]. If an option comes last with no value after it, the index runs past the array and the
/// usage text is printed instead.
/// </summary>
public static class Program
{
	public static void Main(string[] args)
	{
		// Any argument that matches no option becomes the scene name, and the last such argument
		// wins; with none given, Start is loaded.
		string scene = "Start";
		string prefs = Path.Combine(Environment.CurrentDirectory, "playerprefs.json");
		int width = 1280, height = 720, seed = 0;
		Application.dataPath = Environment.CurrentDirectory;
		Application.bundleIdentifier = "example.tilematch";
		try
		{
			for (int i = 0; i < args.Length; i++)
			{
				switch (args[i])
				{
				case "--prefs":
					prefs = args[++i];
					break;
				case "--data":
					Application.dataPath = Path.GetFullPath(args[++i]);
					break;
				case "--screen":
					// For example "--screen 800x480" gives 800 and 480. A value with no 'x' leaves
					// a single part, so size[1] throws and the usage text is printed.
					string[] size = args[++i].Split('x');
					width = int.Parse(size[0]);
					height = int.Parse(size[1]);
					break;
				case "--seed":
					seed = int.Parse(args[++i]);
					break;
				default:
					scene = args[i];
					break;
				}
			}
		}
		catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException)
		{
			Console.WriteLine("usage: [Start|Menu|Play|Design] [--prefs FILE] [--data DIR] [--screen WxH] [--seed N]");
			return;
		}
		// Prefs, resolution and the random seed are all set before the scene is built, so the
		// scene's objects see them, and any random draws made while building follow the seed.
		PlayerPrefs.Open(prefs);
		Screen.SetResolution(width, height, false);
		UnityEngine.Random.seed = seed;
		Scenes.Register();
		Engine.LoadScene(scene);

		string line;
		// HasQuit is checked before each read, so once the game has quit no further line is
		// consumed.
		while (!Engine.HasQuit && (line = Console.ReadLine()) != null)
		{
			// For example "  tap  3 4 " becomes tap, 3, 4, and a blank line becomes no words,
			// which Execute ignores.
			Execute(line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries));
		}
		// If input ends without a quit, the player still quits, so the focus and pause broadcasts
		// run.
		if (!Engine.HasQuit)
		{
			Player.Quit();
		}
	}

	static void Execute(string[] words)
	{
		if (words.Length == 0)
		{
			return;
		}
		try
		{
			switch (words[0])
			{
			case "wait":
				// The invariant culture makes "0.5" parse the same on any machine.
				Player.Wait(float.Parse(words[1], CultureInfo.InvariantCulture));
				break;
			case "tap":
				if (!Player.Tap(int.Parse(words[1]), int.Parse(words[2])))
				{
					Console.WriteLine("No tile at " + words[1] + " " + words[2]);
				}
				break;
			case "click":
				if (!Player.Click(words[1]))
				{
					Console.WriteLine("No button " + words[1] + " to press");
				}
				break;
			case "key":
				// Only escape and space are accepted; any other name throws FormatException, which
				// is caught below.
				Player.Key(words[1] == "escape" ? KeyCode.Escape : words[1] == "space" ? KeyCode.Space : throw new FormatException());
				break;
			case "show":
				Console.Write(Player.Show());
				break;
			case "quit":
				Player.Quit();
				break;
			default:
				Console.WriteLine("Unknown command: " + words[0]);
				break;
			}
		}
		catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException || e is OverflowException)
		{
			// A missing word, a non-number or a number too large for int reports the whole line,
			// and reading continues.
			Console.WriteLine("Bad argument: " + string.Join(" ", words));
		}
	}
}
