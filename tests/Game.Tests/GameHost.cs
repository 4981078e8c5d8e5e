// Runs the host as a player would: fresh saves, the scenes registered, commands fed one a line, output captured.
using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public static class GameHost
{
	static StringWriter _out;

	public static string SaveDir { get; private set; }

	static string _fresh;

	// Boots the game (scene 0) with an empty save folder, or with the given one to keep earlier saves.
	// The previous run is torn down first, so its last writes and logs stay with it; the previous empty folder is removed.
	public static void Start(string saveDir = null)
	{
		Engine.Reset();
		if (saveDir == null)
		{
			if (_fresh != null && Directory.Exists(_fresh))
				Directory.Delete(_fresh, true);
			saveDir = _fresh = Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N"));
		}
		SaveDir = saveDir;
		Directory.CreateDirectory(SaveDir);
		Environment.SetEnvironmentVariable("GAME_SAVE_DIR", SaveDir);
		_out = new StringWriter();
		Console.SetOut(_out);
		Scenes.Register();
		Engine.LoadScene(0);
	}

	public static void Run(params string[] commands)
	{
		foreach (string command in commands)
			Program.Execute(command);
	}

	// Boots and waits for the title scene; false if it never came.
	public static bool StartTitle(string saveDir = null)
	{
		Start(saveDir);
		return RunUntil(() => Engine.LoadedLevel == 1, 20);
	}

	// Boots, waits for the title, and starts the game scene.
	public static void StartGame(string saveDir = null)
	{
		StartTitle(saveDir);
		Run("click StartButton", "wait 1");
	}

	// Boots with a best score and gold in the save tables (tutorial done, as the game leaves them) and lands the player: the skip minimap is up.
	public static void Land(int best, int coin)
	{
		StartTitle();
		PlayerPrefs.SetInt("Tutorial", 1);
		DataManager.Instance._highScore = best;
		DataManager.Instance._coin = coin;
		Run("click StartButton");
		NextRun();
	}

	public static void NextRun()
	{
		Assert.True(RunUntil(() => GameManager.Instance != null && GameManager.Instance._gameState == E.GAMESTATE.READY, 10));
		Run("wait 1", "send PlayerModel EventPlayerLanding", "wait 0.5");
	}

	// The player stands still until the dark gauge fills; the time-out death clip ends and the run is over.
	public static void TimeOut()
	{
		Assert.True(RunUntil(() => GameManager.Instance._gameState == E.GAMESTATE.TIMEOUT, 300));
		Run("send PlayerModel EventTimeOutDeadAnimFinish", "wait 1");
	}

	// From the skip prompt the run starts and is lost with no kill: its result screen.
	public static void LoseARun()
	{
		Run("click OnlyStartButton", "wait 1");
		TimeOut();
		Run("wait 2");
		Assert.NotNull(Engine.FindActive("GameResult"));
	}

	// Picks the minimap's tier at these kills and boosts; the skip's shot clip ends and play starts there.
	public static void SkipTo(int kills)
	{
		Run("click " + kills, "click BoostButton", "wait 3", "send PlayerModel EventSkipActionEnd", "wait 3");
	}

	// Steps frames until the condition holds (at most the given seconds of game time).
	public static bool RunUntil(Func<bool> condition, float seconds)
	{
		for (int i = 0; i < seconds * 30; i++)
		{
			if (condition())
				return true;
			Engine.Step();
		}
		return condition();
	}

	public static string Output { get { return _out.ToString(); } }

	public static string Look()
	{
		int before = _out.GetStringBuilder().Length;
		Run("look");
		return _out.ToString().Substring(before);
	}
}
