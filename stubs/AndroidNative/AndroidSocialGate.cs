// Stands in for AndroidSocialGate of the Android Native plugin: the Android share sheet; what would be shared is printed.
using System;

public class AndroidSocialGate
{
	public static void StartShareIntent(string caption, string message)
	{
		Console.WriteLine("[AndroidSocialGate] StartShareIntent " + caption + ": " + message);
	}
}
