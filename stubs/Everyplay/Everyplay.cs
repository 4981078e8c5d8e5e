// Stands in for the Everyplay SDK (game video recording and sharing): keeps whether it is recording and prints what it is asked.
using System;

public class Everyplay
{
	static bool _recording;

	public static bool IsRecordingSupported()
	{
		return true;
	}

	public static bool IsRecording()
	{
		return _recording;
	}

	public static void StartRecording()
	{
		_recording = true;
		Console.WriteLine("[Everyplay] StartRecording");
	}

	public static void StopRecording()
	{
		_recording = false;
		Console.WriteLine("[Everyplay] StopRecording");
	}

	public static void SetMetadata(string key, object val)
	{
		Console.WriteLine("[Everyplay] SetMetadata " + key + "=" + val);
	}

	public static void ShowSharingModal()
	{
		Console.WriteLine("[Everyplay] ShowSharingModal: uploads the last recording");
	}

	public static void Show()
	{
		Console.WriteLine("[Everyplay] Show: opens Everyplay");
	}
}
