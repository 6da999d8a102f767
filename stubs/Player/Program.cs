// The start of the game: the Unity player stand-in reading typed commands from the console.
using System;

public static class Program
{
	public static int Main(string[] args)
	{
		using (var player = new Player())
		{
			player.Start();
			player.Run(Console.In);
		}
		return 0;
	}
}
