using System;

/// <summary>
/// The start: plays the game from the input lines on standard input, for example
/// dotnet run --project example &lt; play.txt
/// </summary>
public static class Program
{
	public static void Main()
	{
		new Player().Run(Console.In);
	}
}
