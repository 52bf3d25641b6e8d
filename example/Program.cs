using System;

// The start: does the host's (the Unity player's) part. Filled in with the start of the game.
public static class Program
{
	public static int Main(string[] args)
	{
		Console.WriteLine("the game's start is not in the build yet");
		return 0;
	}
}
