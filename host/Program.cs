// The start: builds the scenes, runs the frame loop and reads the player's commands from standard input.
using System;
using System.Globalization;
using UnityEngine;

public static class Program
{
	// --data-server: the boot scene with DataManager._buildLocal off, so the tables come from DATA_SERVER
	public static void Main(string[] args)
	{
		// Any argument equal to --data-server turns BuildLocal off. It must be set before Register
		// and LoadScene(0), because the boot builder copies it into DataManager while building the
		// scene.
		Scenes.BuildLocal = Array.IndexOf(args, "--data-server") < 0;
		Scenes.Register();
		Engine.LoadScene(0);
		string line;
		// The loop ends when standard input runs out (ReadLine returns null) or when Execute
		// returns false for quit.
		while ((line = Console.ReadLine()) != null)
		{
			if (!Execute(line))
				break;
		}
	}

	// Runs one command line; false on quit.
	public static bool Execute(string line)
	{
		// Empty entries are dropped, so runs of spaces count as one separator and a blank line
		// yields no words and does nothing.
		string[] words = line.Trim().Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
		if (words.Length == 0)
			return true;
		GameObject target;
		switch (words[0])
		{
			case "wait":
				Engine.RunSeconds(float.Parse(words[1], CultureInfo.InvariantCulture));
				break;
			case "send":
				if ((target = Find(words[1])) != null)
					Engine.Send(target, words[2], words.Length > 3 ? Argument(string.Join(" ", words, 3, words.Length - 3)) : null);
				// The frame steps even when the target was not found.
				Engine.Step();
				break;
			case "click":
				if ((target = Find(words[1])) != null && !Engine.Click(target))
					Console.WriteLine("no active button on " + words[1]);
				Engine.Step();
				break;
			case "key":
				Engine.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), words[1]));
				Engine.Step();
				Engine.Step();
				break;
			case "touch":
				// Both names are looked up before either is checked, so each missing object prints
				// its own message.
				GameObject other = Find(words[2]);
				if ((target = Find(words[1])) != null && other != null)
					Engine.Touch(target, other);
				Engine.Step();
				break;
			case "pause":
			case "resume":
				Engine.Pause(words[0] == "pause");
				Engine.Step();
				break;
			case "look":
				foreach (UnityEngine.UI.Text text in Engine.AllActiveTexts())
					Console.WriteLine(text.gameObject.name + ": " + text.text);
				break;
			case "quit":
				return false;
			default:
				Console.WriteLine("unknown command: " + words[0]);
				break;
		}
		return true;
	}

	static GameObject Find(string name)
	{
		GameObject go = Engine.FindActive(name);
		if (go == null)
			Console.WriteLine("no active object " + name);
		return go;
	}

	static object Argument(string text)
	{
		int i;
		float f;
		// Int is tried first, so "3" stays an int, "3.5" becomes a float, "1e3" becomes the float
		// 1000 since NumberStyles.Float allows exponents, and anything else is passed as the
		// string.
		if (int.TryParse(text, NumberStyles.Integer, CultureInfo.InvariantCulture, out i))
			return i;
		if (float.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out f))
			return f;
		return text;
	}
}
