// Stands in for the native message popup of the Android Native plugin: the dialog is printed, and its one button counts as pressed.
using System;

public class PopupMessage
{
	public static void ShowPopup(string title, string message, string ok)
	{
		Console.WriteLine("[PopupMessage] " + title + ": " + message.Replace("\n", " | ") + " [" + ok + "]");
	}
}
