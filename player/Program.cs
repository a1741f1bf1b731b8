// The start: creates the first scene's objects and runs the engine stand-in's loop on the commands
// read from the file named on the command line, or from standard input.
using System;
using System.IO;
using UnityEngine;

public static class Program
{
	public static int Main(string[] args)
	{
		Scenes.Register();
		EngineHost.Start(SceneName.MainMenu.ToString());
		using (TextReader commands = args.Length > 0 ? File.OpenText(args[0]) : Console.In)
		{
			EngineHost.Run(commands, Console.Out);
		}
		return 0;
	}
}
