// The start: a console program that does Unity's part and no more (see README.md).
using System;

public static class Program
{
	public static int Main(string[] args)
	{
		Host host;
		try
		{
			host = Host.Start(Options.Parse(args));
		}
		catch (ArgumentException e)
		{
			Console.Error.WriteLine(e.Message);
			Console.Error.WriteLine("usage: dotnet run --project example -- <MS|GB|US|XT|BE|DT|FP|TP|BRO> <Adventure|BeatYourScore|Survival|UpWell|PlatformLeap> [--character N] [--players N] [--frames N] [--every N] [--keys \"FROM-TO:Key+Key;...\"] [--mouse \"FROM:X,Y;...\"] [--type \"FRAME:text;...\"] [--seed N] [--click \"FRAME:Button;...\"]");
			return 2;
		}
		host.Run(Console.Out);
		return 0;
	}
}
