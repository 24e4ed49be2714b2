using System;
using UnityEngine;

/// <summary>
/// The game's start here: dotnet run --project example [-- WIDTH HEIGHT]. Builds the scene, then runs
/// one command a line from standard input and shows the scene after each.
/// </summary>
public static class Program
{
	public static void Main(string[] args)
	{
		if (args.Length == 2)
		{
			Screen.width = int.Parse(args[0]);
			Screen.height = int.Parse(args[1]);
		}
		GameScene scene = new GameScene();
		Console.WriteLine(scene.Status());
		string line;
		while ((line = Console.ReadLine()) != null)
		{
			Console.WriteLine("> " + line);
			scene.Run(line.Trim());
			Console.WriteLine(scene.Status());
		}
	}
}
