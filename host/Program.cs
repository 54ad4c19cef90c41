// The start: launches the game, then reads one command a line and prints the status after each.
using System;

public static class Program
{
	public static void Main(string[] args)
	{
		var game = new GameHost(args.Length > 0 ? args[0] : "save");
		Console.WriteLine(game.Status());
		for (string line; (line = Console.ReadLine()) != null && line.Trim() != "quit";)
			Console.WriteLine(game.Play(line));
	}
}
