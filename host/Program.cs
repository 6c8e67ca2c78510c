/*
 * Parses the command-line options into settings that start from the defaults below. It hands them
 * to Device.Start to load the first scene, then passes each line read from standard input to
 * Device.Run and writes back what it returns. This goes on until input ends or the engine has
 * asked to quit; an unknown option prints the usage and exits with code 2.
 */
using System;
using System.Globalization;
using UnityStub;

/// <summary>
/// The start: loads the first scene, then reads commands, one a line, from standard input.
/// </summary>
public static class Program
{
	const string Usage = "usage: host [--scene NAME] [--screen WxH] [--prefs FILE] [--seed N] [--config-server URL] [--friends FILE]";

	public static int Main(string[] args)
	{
		string scene = "Start";
		int width = 960;
		int height = 640;
		string prefs = null;
		int? seed = null;
		string configServer = "http://127.0.0.1:8765";
		string friends = null;
		for (int i = 0; i < args.Length; i++)
		{
			string value = i + 1 < args.Length ? args[i + 1] : null;
			switch (args[i])
			{
				case "--scene": scene = value; break;
				case "--prefs": prefs = value; break;
				case "--seed": seed = int.Parse(value, CultureInfo.InvariantCulture); break;
				case "--config-server": configServer = value; break;
				case "--friends": friends = value; break;
				case "--screen":
					// The size is WIDTHxHEIGHT with a lowercase x, so 960x640 splits into width
					// 960 and height 640.
					string[] size = value.Split('x');
					width = int.Parse(size[0], CultureInfo.InvariantCulture);
					height = int.Parse(size[1], CultureInfo.InvariantCulture);
					break;
				default:
					Console.Error.WriteLine(Usage);
					return 2;
			}
			// Every option takes the next argument as its value, so the index skips over it; the
			// last argument has no value and gets null.
			i++;
		}
		Device.Start(scene, width, height, prefs, seed, configServer, friends);
		string line;
		while (!Engine.QuitRequested && (line = Console.ReadLine()) != null)
		{
			Console.Write(Device.Run(line));
			// Flushing after each reply lets a program reading through a pipe see the answer
			// before it sends the next command.
			Console.Out.Flush();
		}
		// Engine.Quit runs here only when input ended first, so a quit that the game already asked
		// for is not repeated.
		if (!Engine.QuitRequested)
		{
			Engine.Quit();
		}
		return 0;
	}
}
