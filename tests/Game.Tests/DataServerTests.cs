// The tables from the data server (the stand-in on loopback) when the boot scene's DataManager has _buildLocal false.
using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using UnityEngine;
using Xunit;

public class DataServerTests
{
	[Fact]
	public void BootsFromTheServedTablesAndStopsWhenTheServerIsDown()
	{
		// Port 0 asks the system for a free port. The listener is then stopped so the server can
		// bind that port.
		TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
		probe.Start();
		int port = ((IPEndPoint)probe.LocalEndpoint).Port;
		probe.Stop();
		string script = AppContext.BaseDirectory;
		// The search walks up from the test binaries until it finds the server script under
		// stubs/DataServer.
		while (!File.Exists(Path.Combine(script, "stubs", "DataServer", "data_server.py")))
			script = Path.GetDirectoryName(script.TrimEnd('/'));
		Process server = Process.Start(new ProcessStartInfo("python3", Path.Combine(script, "stubs", "DataServer", "data_server.py") + " " + port)
			{ RedirectStandardOutput = true, RedirectStandardError = true });
		StringBuilder requests = new StringBuilder();
		// The server logs each request on standard error. The handler runs on another thread, so
		// the buffer is locked both here and when read.
		server.ErrorDataReceived += (sender, e) => { lock (requests) requests.AppendLine(e.Data); };
		// This blocks until the server prints its first line, before the game sends any request.
		server.StandardOutput.ReadLine();
		server.BeginErrorReadLine();
		string dataServer = Environment.GetEnvironmentVariable("DATA_SERVER");
		bool buildLocal = Scenes.BuildLocal;
		Environment.SetEnvironmentVariable("DATA_SERVER", "http://127.0.0.1:" + port);
		// The variable and BuildLocal are changed for this test only; the finally block restores
		// both.
		Scenes.BuildLocal = false;
		try
		{
			Assert.True(GameHost.StartTitle());
			Assert.NotEmpty(DataManager.Instance._costumeData);
			Assert.NotEmpty(DataManager.Instance._dailyAchieveData);
			lock (requests)
				foreach (string table in new string[] { "PlayerData.json", "GameSettings.json", "CostumeData.json", "DailyAchieveData.csv" })
					Assert.Contains("GET /Web/Devil/" + table + "?t=", requests.ToString());

			server.Kill(true);
			server.WaitForExit();
			// Once the server is gone, StartTitle fails. The log records the unreachable host, and
			// the loading text stops at the daily goals table.
			Assert.False(GameHost.StartTitle());
			Assert.Contains("PlayerData.json?t=", GameHost.Output);
			Assert.Contains(" : Cannot connect to destination host", GameHost.Output);
			Assert.Equal("LOADING DailyAchievemantData", DataManager.Instance.ShowProgress.text);
		}
		finally
		{
			Scenes.BuildLocal = buildLocal;
			Environment.SetEnvironmentVariable("DATA_SERVER", dataServer);
			if (!server.HasExited)
				server.Kill(true);
		}
	}
}
